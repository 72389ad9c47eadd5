/*
 * Reads a named child element of an XElement as a string, date or int, returning a default instead
 * of throwing when the child is missing or unparsable. The defaults are an empty string,
 * DateTime.MinValue, null or 0. Only the first child with the given name is read, and dates and
 * numbers are parsed with the current culture.
 */
namespace Talvenia.MIS.ExtensionMethods
{
    using System;
    using System.Xml.Linq;

    public static class XElementExtensionMethods
    {
        public static string ToNonNullString(this XElement item, string valueToPick)
        {
            var xElement = item.Element(valueToPick);
            if (xElement != null)
            {
                return xElement.Value;
            }

            return string.Empty;
        }

        public static DateTime ToDateTime(this XElement item, string valueToPick)
        {
            var xElement = item.Element(valueToPick);
            DateTime value;

            if (xElement != null && DateTime.TryParse(xElement.Value, out value))
            {
                return value;
            }

            // Callers cannot tell a missing element from an unparsable one, because both return
            // MinValue.
            return DateTime.MinValue;
        }

        public static DateTime? ToNullableDateTime(this XElement item, string valueToPick)
        {
            var xElement = item.Element(valueToPick);
            DateTime value;

            // A missing element, an empty or whitespace value, or an unparsable value all give
            // null.
            if (xElement == null || (xElement != null && string.IsNullOrWhiteSpace(xElement.Value) || !DateTime.TryParse(xElement.Value, out value)))
            {
                return null;
            }

            return value;
        }

        public static int ToInt(this XElement item, string valueToPick)
        {
            var xElement = item.Element(valueToPick);
            int value;

            if (xElement != null && Int32.TryParse(xElement.Value, out value))
            {
                return value;
            }

            // A missing element, an unparsable value and a real zero all return 0.
            return 0;
        }
    }
}
