/*
 * Reads typed values out of a DataRow by column name and returns a fixed default instead of
 * throwing when the cell is null or DBNull. Each typed reader checks the cell with IsNullOrEmpty
 * first and casts only when that check passes.
 */
using System;
using System.Data;

namespace Talvenia
{
    /// <summary>
    /// guaranteed return values based on data type
    /// </summary>
    public static class DataTableExtensions
    {
        public static string ToNullSafeString(this DataRow items, string valueToPick)
        {
            // A missing table or column gives null rather than an exception, while a DBNull cell
            // gives an empty string because DBNull converts to empty text.
            if (items.Table == null)
                return null;
            if (!items.Table.Columns.Contains(valueToPick))
                return null;
            return items[valueToPick].ToString().Trim();
        }

        public static bool ToBoolean(this DataRow item, string valueToPick)
        {
            if (IsNullOrEmpty(item[valueToPick]))
                return false;

            // The cast unboxes, so the column must hold exactly a bool; values stored as other
            // types are not converted.
            return (bool)item[valueToPick];
        }

        public static int ToInt(this DataRow item, string valueToPick)
        {
            if (IsNullOrEmpty(item[valueToPick]))
                return 0;

            return (int)item[valueToPick];
        }

        public static long ToLong(this DataRow item, string valueToPick)
        {
            if (IsNullOrEmpty(item[valueToPick]))
                return 0;

            return (long)item[valueToPick];
        }

        public static DateTime? ToNullableDateTime(this DataRow item, string valueToPick)
        {
            if (IsNullOrEmpty(item[valueToPick]))
                return null;

            return (DateTime)item[valueToPick];
        }

        public static DateTime ToDateTime(this DataRow item, string valueToPick)
        {
            if (IsNullOrEmpty(item[valueToPick]))
                return DateTime.MinValue;

            return (DateTime)item[valueToPick];
        }

        public static decimal ToDecimal(this DataRow item, string valueToPick)
        {
            if (IsNullOrEmpty(item[valueToPick]))
                return 0;

            return (decimal)item[valueToPick];
        }

        /// <summary>
        /// DBNull.Value converts to an empty string, so database nulls take the default path along
        /// with empty strings.
        /// </summary>
        private static bool IsNullOrEmpty(this object item)
        {
            return (item == null || item.ToString().Length == 0);
        }
    }
}
