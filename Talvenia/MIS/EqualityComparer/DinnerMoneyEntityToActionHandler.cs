using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.Importer;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.EqualityComparer
{
    /// <summary>
    /// Works out the insert, update and delete actions for meal-money records by comparing the
    /// service's copy with the SYMETRO copy under TalveniaDataObjectComparer.
    /// </summary>
    public class DinnerMoneyEntityToActionHandler : IDetermineActionsForDataObjects
    {
        public ILog Log { get; set; }

        public IList<SyncAction> Compare(IList<TalveniaDataObject> talveNiaEntities, IList<TalveniaDataObject> symetroEntities, Type entityType)
        {
            var syncActions = new List<SyncAction>();

            // Payments received through the service produce only update actions; they are never
            // inserted or deleted here.
            if (entityType == typeof(PaymentsReceivedThroughTalvenia))
            {
                var intersect = talveNiaEntities.Intersect(symetroEntities, new TalveniaDataObjectComparer()).ToList();
                Log.ScExtendedLogInfo(String.Format("Number of elements in both SC and SYMETRO : {0}", intersect.Count.ToString()));

                // Records present on both sides are marked as written so the write-back query
                // below leaves them out.
                intersect.ForEach(i=> (i as PaymentsReceivedThroughTalvenia).WriteSuccess = true);
                
                // This query is lazy, so each Count() call re-enumerates the intersect list; the
                // list is already materialised, so the results stay the same.
                var updates = intersect.Select(p => new SyncAction {Entity = p, Type = SyncActionType.Update});
                syncActions.AddRange(updates);
                Log.ScExtendedLogInfo(String.Format("Number of Update actions : {0}", updates.Count().ToString()));

                // Payments only on the service side are queued for writing to SYMETRO unless an
                // earlier run already set WriteSuccess on them.
                var updatesToBeWrittenBack = talveNiaEntities.Except(symetroEntities, new TalveniaDataObjectComparer()).Where(p => !((PaymentsReceivedThroughTalvenia)p).WriteSuccess).Select(p => new SyncAction { Entity = p, Type = SyncActionType.Update });
                syncActions.AddRange(updatesToBeWrittenBack);
                Log.ScExtendedLogInfo(String.Format("Number of Updates to be Written to SYMETRO DB: {0}", updatesToBeWrittenBack.Count().ToString()));
            }

            else
            {
                //Find anything that is in TalveNia but not in SymeTro and delete it
                var remainingAfterIntersect = talveNiaEntities.Except(symetroEntities, new TalveniaDataObjectComparer()).Select(p => new SyncAction { Entity = p, Type = SyncActionType.Delete }).ToList();

                // Find and Create and Insert anything in SymeTro but not TalveNia
                var remainingActionsAfterIntersect =
                    symetroEntities.Except(talveNiaEntities, new TalveniaDataObjectComparer()).Select(p => new SyncAction { Entity = p, Type = SyncActionType.Insert }).ToList();

                // Find and Update anything in both - This is deliberately asymmetrical, as we want to pick up the changes from the SymeTro DB in the case of updates
                var updates =
                    remainingAfterIntersect.Join(remainingActionsAfterIntersect, d => new { AmountOwedToSchool = ((TalveniaDinnerMoneyEntity)d.Entity).Reference, DinnerMoneyId = ((TalveniaDinnerMoneyEntity)d.Entity).MisID },
                        s => new { AmountOwedToSchool = ((TalveniaDinnerMoneyEntity)s.Entity).Reference, DinnerMoneyId = ((TalveniaDinnerMoneyEntity)s.Entity).MisID },
                        (d, s) => new SyncAction { Entity = s.Entity, Type = SyncActionType.Update }).ToList();
                // A delete and an insert with the same Reference and MisID become a single update
                // that carries the SYMETRO entity. Two matching rows on one side both pair with the
                // same row on the other, which gives duplicate updates.
                Log.ScExtendedLogInfo(String.Format("Number of Update actions : {0}", updates.Count.ToString()));

                // Takes the paired records out of the delete and insert lists so that no record
                // gets a delete or insert as well as an update.
                remainingAfterIntersect = remainingAfterIntersect.Except(updates, new TalveniaDinnerMoneyEntityComparer()).ToList();
                remainingActionsAfterIntersect = remainingActionsAfterIntersect.Except(updates, new TalveniaDinnerMoneyEntityComparer()).ToList();

                Log.ScExtendedLogInfo(String.Format("Number of Deletions : {0}", remainingAfterIntersect.Count.ToString()));
                Log.ScExtendedLogInfo(String.Format("Number of Insertions : {0}", remainingActionsAfterIntersect.Count.ToString()));
                // The order of actions is deletions, then insertions, then updates.
                syncActions.AddRange(remainingAfterIntersect);
                syncActions.AddRange(remainingActionsAfterIntersect);
                syncActions.AddRange(updates);
            }
            return syncActions;
        }
    }

}
