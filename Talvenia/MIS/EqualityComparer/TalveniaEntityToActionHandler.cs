/*
 * Works out the sync actions that turn a Talvenia entity list into the matching Symetro list,
 * pairing records by MisID. Records on both sides become updates when TalveniaDataObjectComparer
 * finds them unequal. Talvenia-only records become deletes, and Symetro-only records become
 * inserts. When a debug path is configured, the current and new versions of each updated record
 * are also written to CSV files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
namespace Talvenia.MIS.EqualityComparer
{
    public class TalveniaEntityToActionHandler : IDetermineActionsForDataObjects
    {

        /// <summary>
        /// entityType is used only to name the debug CSV files. Both lists must hold TalveniaEntity
        /// objects, or the casts throw.
        /// </summary>
        public IList<SyncGateway.SyncAction> Compare(IList<SyncGateway.TalveniaDataObject> talveNiaEntities, IList<SyncGateway.TalveniaDataObject> symetroEntities, Type entityType)
        {
            List<SyncGateway.SyncAction> result = new List<SyncGateway.SyncAction>();

            // An inner join on MisID, so a MisID repeated on either side yields one pair per
            // combination. The update action carries the Symetro (latest) entity.
            var updates = (from current in talveNiaEntities.Cast<SyncGateway.TalveniaEntity>()
                           join latest in symetroEntities.Cast<SyncGateway.TalveniaEntity>() on current.MisID equals latest.MisID
                           select new { current = current, latest = latest }).Where(a => new TalveniaDataObjectComparer().Equals(a.current, a.latest) == false)
                          .Select(a => new { SyncAction = new SyncGateway.SyncAction() { Entity = a.latest, Type = SyncGateway.SyncActionType.Update }, Current = a.current, Latest = a.latest }).ToList();

            if (string.IsNullOrEmpty(SymetroToTalvenia.Current.DebugPath) == false)
            {
                updates.Select(q => q.Current).ToCsv().ToFile(Path.Combine(SymetroToTalvenia.Current.DebugPath, $"i current - {entityType.Name}.csv"));
                updates.Select(q => q.Latest).ToCsv().ToFile(Path.Combine(SymetroToTalvenia.Current.DebugPath, $"i new - {entityType.Name}.csv"));

            }

            // Example: Talvenia MisIDs {1,2} and Symetro MisIDs {2,3} give a delete for 1, an
            // insert for 3, and an update for 2 only if the comparer reports a difference.
            var deletes = from current in talveNiaEntities.Cast<SyncGateway.TalveniaEntity>()
                          where symetroEntities.All(l => ((SyncGateway.TalveniaEntity)l).MisID != current.MisID)
                          select new { SyncAction = new SyncGateway.SyncAction() { Entity = current, Type = SyncGateway.SyncActionType.Delete }, Current = current };

            var inserts = from latest in symetroEntities.Cast<SyncGateway.TalveniaEntity>()
                          where talveNiaEntities.All(c => ((SyncGateway.TalveniaEntity)c).MisID != latest.MisID)
                          select new { SyncAction = new SyncGateway.SyncAction() { Entity = latest, Type = SyncGateway.SyncActionType.Insert }, Latest = latest };

            // Actions are returned grouped as updates, then deletes, then inserts.
            result.AddRange(from s in updates
                            select s.SyncAction);
            result.AddRange(from s in deletes
                            select s.SyncAction);
            result.AddRange(from s in inserts
                            select s.SyncAction);

            return result;
        }
    }
}
