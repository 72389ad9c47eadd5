using System.Collections.Generic;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.EqualityComparer
{
    /// <summary>
    /// Treats two sync actions on per-member records as the same when their MisRecordId and
    /// MisPersonId both match; every Entity must be a TalveniaDataAboutAMember or the cast throws.
    /// </summary>
    class TalveniaDataAboutAMemberComparer : IEqualityComparer<SyncAction>
    {
        public bool Equals(SyncAction m1, SyncAction m2)
        {
            return ((TalveniaDataAboutAMember)m1.Entity).MisRecordId == ((TalveniaDataAboutAMember)m2.Entity).MisRecordId
                && ((TalveniaDataAboutAMember)m1.Entity).MisPersonId == ((TalveniaDataAboutAMember)m2.Entity).MisPersonId;
        }

        public int GetHashCode(SyncAction m)
        {
            return string.Concat(((TalveniaDataAboutAMember)m.Entity).MisRecordId, "|", ((TalveniaDataAboutAMember)m.Entity).MisPersonId).GetHashCode();
        }
    }
}
