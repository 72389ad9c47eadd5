using System;

namespace Talvenia.MIS.ExtensionMethods
{
    public static class DateTimeExtensionMethods
    {
        private static readonly DateTime SqlDbMinDate = new DateTime(1753, 1, 1);

        /// <summary>
        /// Raises a date below SQL Server's datetime range (such as DateTime.MinValue for a missing
        /// value) to the range's first day, so the server can store it.
        /// </summary>
        public static DateTime ToSqlDbCompatibleDate(this DateTime value)
        {
            return value < SqlDbMinDate ? SqlDbMinDate : value;
        }
    }
}
