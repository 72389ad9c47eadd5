/*
 * Turns two lists of data objects into delete and insert sync actions by set difference, with
 * equality decided by TalveniaDataObjectComparer; no update actions are produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.Importer;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.EqualityComparer
{
    public class TimetableClassToActionHandler : IDetermineActionsForDataObjects
    {
        public IList<SyncAction> Compare(IList<TalveniaDataObject> talveNiaEntities, IList<TalveniaDataObject> symetroEntities, Type entityType)
        {
            var syncActions = new List<SyncAction>();
            // Except also drops duplicates, so an object listed twice on the Talvenia side yields
            // at most one delete.
            var talveniaEntitiesToDelete = talveNiaEntities
                .Except(symetroEntities, new TalveniaDataObjectComparer()).Select(p => new SyncAction
                {
                    Entity = p,
                    Type = SyncActionType.Delete
                });


            var symetroEntitiesToInsert = symetroEntities
                .Except(talveNiaEntities, new TalveniaDataObjectComparer()).Select(p => new SyncAction
                {
                    Entity = p,
                    Type = SyncActionType.Insert
                });

            // Deletes are added before inserts; both queries are deferred and only run here.
            syncActions.AddRange(talveniaEntitiesToDelete);
            syncActions.AddRange(symetroEntitiesToInsert);

            return syncActions;

        }
    }
}
