using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Talvenia.MIS.SyncGateway;
using Talvenia;

namespace Talvenia.MIS.EqualityComparer
{
    /// <summary>
    /// Works out the actions that bring the server's records for one entity type level with the
    /// records just read from the MIS.
    /// </summary>
    public class TalveniaEntityLinkToActionHandler : IDetermineActionsForDataObjects
    {
        /// <summary>
        /// The result lists updates first, then deletes, then inserts. An empty server list turns
        /// every MIS record into an insert, and an empty MIS list turns every server record into a
        /// delete.
        /// </summary>
        public IList<SyncAction> Compare(IList<TalveniaDataObject> talveNiaEntities, IList<TalveniaDataObject> symetroEntities, Type entityType)
        {
            List<SyncAction> sa = new List<SyncAction>();
            // Debug CSV dumps are written only when a debug path is set. They do not change the
            // returned actions.
            if (!string.IsNullOrEmpty(SymetroToTalvenia.Current.DebugPath))
            {
                talveNiaEntities
                    .ToCsv()
                    .ToFile(Path.Combine(SymetroToTalvenia.Current.DebugPath, string.Format("i current - {0}.csv", entityType.Name)));
                symetroEntities
                    .ToCsv()
                    .ToFile(Path.Combine(SymetroToTalvenia.Current.DebugPath, string.Format("i new - {0}.csv", entityType.Name)));

                
                    // This dump pairs current and new rows on member and contact detail IDs, so
                    // rows whose flags differ can be compared side by side.
                    if (entityType == typeof(MemberContactDetail))
                    {
                        talveNiaEntities
                            .Cast<MemberContactDetail>()
                            .Join(symetroEntities.Cast<MemberContactDetail>(),
                                  curr => new { curr.MemberMisID, curr.ContactDetailMisID },
                                  latest => new { latest.MemberMisID, latest.ContactDetailMisID },
                                  (curr, latest) => new { curr.MemberMisID, curr.ContactDetailMisID, curr.IsPrime, curr.IsSelf, curr.IsNonResident, LatestMemberMisID = latest.MemberMisID, LatestContactDetailMisID = latest.ContactDetailMisID, LatestIsPrime = latest.IsPrime, LatestIsSelf = latest.IsSelf, LatestIsNonResident = latest.IsNonResident })
                            .ToCsv()
                            .ToFile(Path.Combine(SymetroToTalvenia.Current.DebugPath, "joinOfmembercontactdetail.csv"));
                    }
                
            }
            // Server records that TalveniaDataObjectComparer cannot match in the MIS list become
            // deletes. The next step does the reverse to produce inserts.
            List<SyncAction> deleted = talveNiaEntities.Except(symetroEntities, new TalveniaDataObjectComparer())
                             .Select(p => new SyncAction
                             {
                                 Entity = p,
                                 Type = SyncActionType.Delete
                             })
                             .ToList();

            List<SyncAction> added = symetroEntities.Except(talveNiaEntities, new TalveniaDataObjectComparer())
                             .Select(p => new SyncAction
                             {
                                 Entity = p,
                                 Type = SyncActionType.Insert
                             })
                             .ToList();

            // A contact detail whose flags changed appears as a delete and an insert with the same
            // member and contact detail IDs. Each such pair becomes one update and is removed from
            // both lists.
            if (entityType == typeof(MemberContactDetail))
            {
                //There are potential entries where the member id and contact details are the same as what is on the servers currently, but the other properties may be different.
                //To accommodate for this, we must remove these entries from the deleted list, and create an Update Action for them if a match is found in the added list.

                //Find all updated members
                var updates = deleted.Join(added, d => new { ((MemberContactDetail)d.Entity).ContactDetailMisID, ((MemberContactDetail)d.Entity).MemberMisID }, i => new { ((MemberContactDetail)i.Entity).ContactDetailMisID, ((MemberContactDetail)i.Entity).MemberMisID }, (d, i) => new SyncAction
                        {
                            Entity = i.Entity,
                            Type = SyncActionType.Update
                        });

                //Remove updated entries from deleted and added.
                deleted = deleted.Where(d => !updates.Any(u => ((MemberContactDetail)u.Entity).ContactDetailMisID == ((MemberContactDetail)d.Entity).ContactDetailMisID && ((MemberContactDetail)u.Entity).MemberMisID == ((MemberContactDetail)d.Entity).MemberMisID)).ToList();
                added = added.Where(i => !updates.Any(u => ((MemberContactDetail)u.Entity).ContactDetailMisID == ((MemberContactDetail)i.Entity).ContactDetailMisID && ((MemberContactDetail)u.Entity).MemberMisID == ((MemberContactDetail)i.Entity).MemberMisID)).ToList();

                // Updates carry the entity from the MIS side, so the newest property values are
                // the ones sent.
                sa.AddRange(updates);
            }

            sa.AddRange(deleted);
            sa.AddRange(added);

            return sa;
        }
    }
}
