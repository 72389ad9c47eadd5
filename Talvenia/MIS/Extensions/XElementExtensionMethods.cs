/*
 * Reads typed values from a named child element of an XElement. Each method returns a fallback
 * instead of throwing when the element is missing or its text will not parse.
 */
using System;
using System.Xml.Linq;

namespace Talvenia.MIS.Extensions
{
    public static class XElementExtensionMethods
    {
        /// <summary>
        /// Only the first child element with that name is read; a missing element gives an empty
        /// string.
        /// </summary>
        public static string ToNonNullString(this XElement item, string valueToPick)
        {
            var element = item.Element(valueToPick);
            if (element == null)
            {
                return string.Empty;
            }
            return element.Value;
        }

        public static DateTime ToDateTime(this XElement item, string valueToPick)
        {
            var element = item.Element(valueToPick);
            DateTime date;
            if (element == null || !DateTime.TryParse(element.Value, out date))
            {
                // A missing element and unparseable text both return DateTime.MinValue, so callers
                // cannot tell them apart.
                return DateTime.MinValue;
            }
            return date;
        }

        public static DateTime? ToNullableDateTime(this XElement item, string valueToPick)
        {
            var element = item.Element(valueToPick);
            DateTime date;

            if (element == null || (element != null && string.IsNullOrWhiteSpace(element.Value) || !DateTime.TryParse(element.Value, out date)))
            {
                // Missing, blank or unparseable values all come back as null, so callers can tell
                // an absent date from a real one.
                return null;
            }
            return date;
        }

        public static int ToInt(this XElement item, string valueToPick)
        {
            var element = item.Element(valueToPick);
            int value;

            if (element == null || !Int32.TryParse(element.Value, out value))
            {
                // Missing, empty or non-numeric text returns 0, as an actual 0 does; for example
                // <Points>abc</Points> gives 0.
                return 0;
            }

            return value;
        }
    }
}
