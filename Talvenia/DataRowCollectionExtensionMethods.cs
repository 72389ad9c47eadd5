using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Talvenia
{
    public static class DataRowCollectionExtensionMethods
    {
        /// <summary>
        /// Yields batches of rows lazily; with wildcards every batch holds one row, otherwise
        /// batchSize rows except a shorter final batch. An empty collection yields nothing.
        /// </summary>
        public static IEnumerable<IList<DataRow>> GetNextGroup(this DataRowCollection allRecipients, bool useWildCards, int batchSize)
        {
            var recipients = new List<DataRow>();

            foreach (DataRow currentRecipient in allRecipients)
            {
                recipients.Add(currentRecipient);

                //if wild card then yield each record, otherwise yield when we get to batch size
                if (useWildCards || recipients.Count >= batchSize)
                {
                    // A new list is created after each yield, so a batch the caller keeps is never
                    // changed by later rows.
                    yield return recipients;
                    //reset
                    recipients = new List<DataRow>();
                }
            }

            //yield return the last bit of data if left behind
            if (recipients.Count > 0)
                yield return recipients;
        }

        /// <summary>
        /// Same batching without the wildcard switch, so 5 rows with batchSize 2 give batches of 2,
        /// 2 and 1. A batchSize of zero or less yields one row per batch.
        /// </summary>
        public static IEnumerable<IList<DataRow>> GetNextGroup(this DataRowCollection allRecipients, int batchSize)
        {
            var recipients = new List<DataRow>();

            foreach (DataRow currentRecipient in allRecipients)
            {
                recipients.Add(currentRecipient);

                //if we get to batch size then yield
                if (recipients.Count >= batchSize)
                {
                    yield return recipients;
                    //reset
                    recipients = new List<DataRow>();
                }
            }

            //yield return the last bit of data if left behind
            if (recipients.Count > 0)
                yield return recipients;
        }

        public static IEnumerable<DataRow> ToEnumerable(this DataRowCollection rows)
        {
            return rows.Cast<DataRow>();
        }
    }
}
