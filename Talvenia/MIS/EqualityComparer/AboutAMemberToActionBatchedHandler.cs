using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.EqualityComparer
{
    /// <summary>
    /// Compares per-member records that arrive from the MIS in batches with the server's whole
    /// list. Each batch gives its inserts and updates; the server records no batch matched are
    /// the deletions, taken once every batch has been compared.
    /// </summary>
    public class AboutAMemberToActionBatchedHandler<T> where T : TalveniaDataAboutAMember
    {
        private readonly Dictionary<string, T> unmatched;

        public AboutAMemberToActionBatchedHandler(List<T> existing)
        {
            unmatched = new Dictionary<string, T>();
            foreach (var item in existing)
            {
                unmatched[Key(item)] = item;
            }
        }

        private static string Key(T item)
        {
            return item.MisRecordId + "|" + item.MisPersonId;
        }

        public IList<SyncAction> Compare(List<T> batch)
        {
            var actions = new List<SyncAction>();
            var comparer = new TalveniaDataObjectComparer();
            foreach (var item in batch)
            {
                T held;
                if (!unmatched.TryGetValue(Key(item), out held))
                {
                    actions.Add(new SyncAction { Entity = item, Type = SyncActionType.Insert });
                    continue;
                }

                unmatched.Remove(Key(item));
                if (!comparer.Equals(held, item))
                {
                    actions.Add(new SyncAction { Entity = item, Type = SyncActionType.Update });
                }
            }

            return actions;
        }

        public IList<SyncAction> GetDeletions()
        {
            return unmatched.Values.Select(item => new SyncAction { Entity = item, Type = SyncActionType.Delete }).ToList();
        }
    }
}
