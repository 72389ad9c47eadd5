using System;
using System.Text;

namespace Talvenia.General
{
    public static class StringEditExtensions
    {
        /// <summary>
        /// Replaces every occurrence of find with replaceWith, ignoring case.
        /// </summary>
        public static string EditReplace(this string text, string find, string replaceWith)
        {
            return EditReplace(text, find, replaceWith, false);
        }

        /// <summary>
        /// Replaces every occurrence of find with replaceWith; matchCase decides whether "$forename$"
        /// is an occurrence of "$Forename$". An empty find changes nothing.
        /// </summary>
        public static string EditReplace(this string text, string find, string replaceWith, bool matchCase)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(find))
                return text;

            StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            StringBuilder result = new StringBuilder();
            int start = 0;
            int found;
            while ((found = text.IndexOf(find, start, comparison)) >= 0)
            {
                result.Append(text, start, found - start).Append(replaceWith);
                start = found + find.Length;
            }
            return result.Append(text, start, text.Length - start).ToString();
        }
    }
}
