/*
 * Splits a list into consecutive copied chunks of a fixed size, with the last chunk holding any
 * remainder.
 */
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
            int index = 0;
            while (index < list.Count)
            {
                // Takes a full chunk or whatever is left: 7 items with size 3 give ranges (0,3),
                // (3,3) and (6,1), and an empty list gives no chunks.
                int count = list.Count - index > chunkSize ? chunkSize : list.Count - index;
                retVal.Add(list.GetRange(index, count));
                index += count;
            }
            return retVal;
        }
    }
}
