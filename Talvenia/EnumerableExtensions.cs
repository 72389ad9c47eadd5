using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Reflection;

namespace Talvenia
{
    //Usage: int distinct = products.DistinctBy(p => p.Color).Count();
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Distincts the by.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="TAccumulate"></typeparam>
        /// <param name="source">The source.</param>
        /// <param name="func">The func.</param>
        /// <returns></returns>
        public static IEnumerable<T> DistinctBy<T, TAccumulate>(this IEnumerable<T> source, System.Func<T, TAccumulate> func)
        {
            // Keeps the first element seen for each key, in first-seen key order.
            return source.GroupBy(element => func(element))
            .Select(g => g.First());
        }

        /// <summary>
        /// Method to see behind the scenes when using LINQ.
        /// For use with LINQ-to-Objects.
        /// </summary>
        /// <typeparam name="T">Type of the collection</typeparam>
        /// <param name="items">collection to enumerate</param>
        /// <returns>DataTable of the collection</returns>
        public static DataTable ToDataTable<T>(this IEnumerable<T> items)
        {
            var tb = new DataTable(typeof(T).Name);

            PropertyInfo[] props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (var prop in props)
            {
                // Nullable property types are mapped to their underlying type, since DataColumn does not
                // accept Nullable<T>.
                tb.Columns.Add(prop.Name, System.Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }

            foreach (var item in items)
            {
                var values = new object[props.Length];

                for (var i = 0; i < props.Length; i++)
                {
                    // Null values are stored as given into the row.
                    values[i] = props[i].GetValue(item, null);
                }

                tb.Rows.Add(values);
            }
            return tb;
        }
    }
}
