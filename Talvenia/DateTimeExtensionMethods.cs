/*
 * Helpers for showing dates, which hide a sentinel minimum date and test a date against today.
 */
using System;

namespace Talvenia
{
    public static class DateTimeExtensionMethods
    {
        private static readonly DateTime SqlMinDate = DateTime.Parse("01/01/1753");

        /// <summary>
        /// Strips the SQL minimum date.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns></returns>
        public static string StripSqlMinDate(this DateTime dateTime)
        {
            // The check is exact equality, so only midnight of the sentinel date is hidden; any
            // other value gets an unpadded day, full month name and four-digit year.
            if (SqlMinDate == dateTime)
                return null;
            return dateTime.ToString("d MMMM yyyy");
        }

        public static bool IsInFutureIncToday(this DateTime date)
        {
            return date >= DateTime.Today;
        }
    }
}
