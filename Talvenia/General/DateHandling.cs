using System;
using System.Globalization;

namespace Talvenia.General
{
    public static class DateHandling
    {
        /// <summary>
        /// The date and time in ISO 8601 form, e.g. "2024-03-01T09:30:00", as the web services take them.
        /// </summary>
        public static string ConvertDateTimeToISO(DateTime value)
        {
            return value.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
