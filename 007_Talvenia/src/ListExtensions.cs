using System;
using System.Collections.Generic;

namespace Talvenia
{
    public static class ListExtensions
    {
        /// <summary>
        /// Splits a list into chunks.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">The list.</param>
        /// <param name="chunkSize">Size of the chunk.</param>
        /// <returns></returns>
        public static List<List<T>> SplitIntoChunks<T>(this List<T> list, int chunkSize)
        {
            if (chunkSize <= 0)
            {
                throw new ArgumentException("chunkSize must be greater than 0.");
            }

            List<List<T>> retVal = new List<List<T>>();
            while (list.Count > 0)
            {
                // The last chunk takes whatever remains when fewer than chunkSize items are left.
                int count = list.Count > chunkSize ? chunkSize : list.Count;
                retVal.Add(list.GetRange(0, count));
                list.RemoveRange(0, count);
            }
            return retVal;
        }
    }
}
