/*
 * Gives three concurrent collection types a bulk AddRange that inserts items one at a time through
 * each collection's own add method.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Talvenia.MIS.Importer
{
    public static class Extension
    {
        /// <summary>
        /// Items are added singly rather than as one operation, so other threads may see a partly
        /// added range or interleave their own items.
        /// </summary>
        public static void AddRange<T>(this ConcurrentBag<T> bag, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                bag.Add(item);
            }
        }
        public static void AddRange<T>(this ConcurrentQueue<T> queue, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                queue.Enqueue(item);
            }
        }
        /// <summary>
        /// If adding has been marked complete, Add throws partway through the loop, and the items
        /// added earlier stay in the collection.
        /// </summary>
        public static void AddRange<T>(this BlockingCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
