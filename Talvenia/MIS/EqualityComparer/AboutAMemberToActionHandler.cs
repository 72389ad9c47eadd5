using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.Importer;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.EqualityComparer
{
    /// <summary>
    /// Works out the actions for per-member records, pairing deletes and inserts on MisRecordId and
    /// MisPersonId to turn them into updates that carry the SYMETRO values.
    /// </summary>
    public class AboutAMemberToActionHandler : IDetermineActionsForDataObjects
    {
        public IList<SyncAction> Compare(IList<TalveniaDataObject> talveNiaEntities, IList<TalveniaDataObject> symetroEntities, Type entityType)
        {
            var syncActions = new List<SyncAction>();

            //Find anything that is in TalveNia but not in SymeTro and delete it
            var remainingAfterIntersect = talveNiaEntities.Except(symetroEntities, new TalveniaDataObjectComparer()).Select(p => new SyncAction { Entity = p, Type = SyncActionType.Delete }).ToList();

            // Find and Create and Insert anything in SymeTro but not TalveNia
            var remainingActionsAfterIntersect =
                symetroEntities.Except(talveNiaEntities, new TalveniaDataObjectComparer()).Select(p => new SyncAction { Entity = p, Type = SyncActionType.Insert }).ToList();

            // Find and Update anything in both - This is deliberately asymmetrical, as we want to pick up the changes from the SymeTro DB in the case of updates
            var updates =
                remainingAfterIntersect.Join(remainingActionsAfterIntersect, d => new { RecordId = ((TalveniaDataAboutAMember)d.Entity).MisRecordId, PersonId = ((TalveniaDataAboutAMember)d.Entity).MisPersonId},
                    s => new { RecordId = ((TalveniaDataAboutAMember)s.Entity).MisRecordId, PersonId = ((TalveniaDataAboutAMember)s.Entity).MisPersonId },
                    (d, s) => new SyncAction { Entity = s.Entity, Type = SyncActionType.Update }).ToList();
            // Takes the paired records out of both lists so that each one appears only as an
            // update.
            remainingAfterIntersect = remainingAfterIntersect.Except(updates, new TalveniaDataAboutAMemberComparer()).ToList();
            remainingActionsAfterIntersect = remainingActionsAfterIntersect.Except(updates, new TalveniaDataAboutAMemberComparer()).ToList();

            // Marksheet rows also have to report whether the mark itself changed, so that the
            // update can say so.
            if (entityType.Name == new MarksheetDetail().GetType().Name)
            {
                // Entities that are not MarksheetDetail project to null. The null entries then
                // take part in the Except below and produce no grade match.
                var symetroGrades = symetroEntities.Select(s =>
                                                         {
                                                             var marksheetEntity = s as MarksheetDetail;
                                                             if (marksheetEntity == null) return null;
                                                             
                                                             return new { RecordId = marksheetEntity.MisRecordId, PersonId = marksheetEntity.MisPersonId,
                                                                 Grade = marksheetEntity.AspectMark };
                                                         }).ToList();
                var talveniaGrades = talveNiaEntities.Select(s =>
                {
                    var marksheetEntity = s as MarksheetDetail;
                    if (marksheetEntity == null) return null;

                    return new
                               {
                                   RecordId = marksheetEntity.MisRecordId,
                                   PersonId = marksheetEntity.MisPersonId,
                                   Grade = marksheetEntity.AspectMark
                               };
                }).ToList();
                
                updates = updates.Select(s =>
                                                                             {
                                                                                 var marksheetEntity = s.Entity as MarksheetDetail;
                                                                                 // A grade counts as changed when the service holds a
                                                                                 // RecordId, PersonId and mark triple that SYMETRO does
                                                                                 // not, for example the service has mark B and SYMETRO
                                                                                 // has mark A. Anonymous types compare by value, so
                                                                                 // Except works on all three fields. This Except is
                                                                                 // re-evaluated for every update.
                                                                                 if (marksheetEntity != null && talveniaGrades.Except(symetroGrades).Any(a => a.PersonId == marksheetEntity.MisPersonId && a.RecordId == marksheetEntity.MisRecordId))
                                                                                 {
                                                                                     marksheetEntity.GradeChanged = true;
                                                                                 }
                                                                                 // Updates whose entity is not a MarksheetDetail come
                                                                                 // out with a null Entity.
                                                                                 return new SyncAction()
                                                                                            {
                                                                                                Entity = marksheetEntity,
                                                                                                Type = SyncActionType.Update
                                                                                            };
                                                                             }).ToList();
                
            }
            
            syncActions.AddRange(remainingAfterIntersect);
            syncActions.AddRange(remainingActionsAfterIntersect);
            syncActions.AddRange(updates);
            return syncActions;
        }
    }
}
