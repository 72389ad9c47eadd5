/*
 * Decides whether the stored academic year needs updating from the SYMETRO copy. Only the first
 * entry of each list is read, and one Update action is produced when the start or end dates
 * differ; otherwise the list comes back empty.
 */
namespace Talvenia.MIS.EqualityComparer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Entities;
    using SyncGateway;

    public class AcademicYearToActionHandler : IDetermineActionsForDataObjects
    {
        public IList<SyncAction> Compare(IList<TalveniaDataObject> talveNiaEntities, IList<TalveniaDataObject> symetroEntities, Type entityType)
        {
            var results = new List<SyncAction>();

            // FirstOrDefault followed by as gives null for an empty list or a non-AcademicYear
            // entry, and either null means no action.
            var talveNiaAcademicYear = talveNiaEntities.FirstOrDefault() as AcademicYear;
            var symetroAcademicYear = symetroEntities.FirstOrDefault() as AcademicYear;

            if (talveNiaAcademicYear != null && symetroAcademicYear != null)
            {
                if (talveNiaAcademicYear.Start != symetroAcademicYear.Start ||
                   talveNiaAcademicYear.End != symetroAcademicYear.End)
                {
                    // The MIS year is the source of truth: the update carries the SYMETRO dates to
                    // apply over the stored ones.
                    results.Add(new SyncAction { Entity = symetroAcademicYear, Type = SyncActionType.Update });
                }
            }

            return results;
        }
    }
}
