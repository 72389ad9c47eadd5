using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.EqualityComparer
{
    /// <summary>
    /// Works out the actions for the per-member records of one type as AboutAMemberToActionHandler
    /// does, leaving the named property out of the comparison: records that differ only in it give
    /// no action.
    /// </summary>
    public class IgnoreForeignKeysHandler : IDetermineActionsForDataObjects
    {
        private readonly string propertyToIgnore;

        public IgnoreForeignKeysHandler(string propertyToIgnore)
        {
            this.propertyToIgnore = propertyToIgnore;
        }

        public IList<SyncAction> Compare(IList<TalveniaDataObject> talveNiaEntities, IList<TalveniaDataObject> symetroEntities, Type entityType)
        {
            // Only the records of the given type are compared, so lists holding several types can
            // be handed in whole.
            var talvenia = talveNiaEntities.Where(x => x != null && x.GetType() == entityType).ToList();
            var symetro = symetroEntities.Where(x => x != null && x.GetType() == entityType).ToList();
            var comparer = new PropertiesComparer(propertyToIgnore);

            var deletes = talvenia.Except(symetro, comparer).Select(p => new SyncAction { Entity = p, Type = SyncActionType.Delete }).ToList();
            var inserts = symetro.Except(talvenia, comparer).Select(p => new SyncAction { Entity = p, Type = SyncActionType.Insert }).ToList();

            // A delete and an insert of the same record and person become one update carrying the
            // SYMETRO values.
            var updates = deletes.Join(inserts,
                    d => new { ((TalveniaDataAboutAMember)d.Entity).MisRecordId, ((TalveniaDataAboutAMember)d.Entity).MisPersonId },
                    s => new { ((TalveniaDataAboutAMember)s.Entity).MisRecordId, ((TalveniaDataAboutAMember)s.Entity).MisPersonId },
                    (d, s) => new SyncAction { Entity = s.Entity, Type = SyncActionType.Update }).ToList();

            var result = new List<SyncAction>();
            result.AddRange(deletes.Except(updates, new TalveniaDataAboutAMemberComparer()));
            result.AddRange(inserts.Except(updates, new TalveniaDataAboutAMemberComparer()));
            result.AddRange(updates);
            return result;
        }

        private class PropertiesComparer : IEqualityComparer<TalveniaDataObject>
        {
            private readonly string ignored;

            public PropertiesComparer(string ignored)
            {
                this.ignored = ignored;
            }

            private IEnumerable<object> Values(TalveniaDataObject o)
            {
                return o.GetType().GetProperties().Where(p => p.Name != "ExtensionData" && p.Name != ignored).Select(p => p.GetValue(o, null) ?? 0);
            }

            public bool Equals(TalveniaDataObject x, TalveniaDataObject y)
            {
                return Values(x).SequenceEqual(Values(y));
            }

            public int GetHashCode(TalveniaDataObject o)
            {
                return Values(o).Aggregate(17, (a, v) => a * 37 + v.GetHashCode());
            }
        }
    }
}
