namespace Talvenia.MIS.EqualityComparer
{
    using System.Collections.Generic;
    using Entities;
    using SyncGateway;

    /// <summary>
    /// A complex entity comparer for timetable class sync actions, compared by their MIS group, period and record ids.
    /// </summary>
    class TalveniaDataAboutTimetableClassComparer : IEqualityComparer<SyncAction>
    {
        /// <summary>
        /// Determines whether the two sync actions refer to the same timetable class.
        /// </summary>
        /// <param name="m1">The first sync action.</param>
        /// <param name="m2">The second sync action.</param>
        /// <returns></returns>
        public bool Equals(SyncAction m1, SyncAction m2)
        {
            if (((TalveniaDataAboutTimetableClass)m1.Entity).MisGroupId == 
                ((TalveniaDataAboutTimetableClass)m2.Entity).MisGroupId 
            && ((TalveniaDataAboutTimetableClass)m1.Entity).MisPeriodId == 
                ((TalveniaDataAboutTimetableClass)m2.Entity).MisPeriodId 
            && ((TalveniaDataAboutTimetableClass)m1.Entity).MisRecordId == 
                ((TalveniaDataAboutTimetableClass)m2.Entity).MisRecordId)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <param name="m">The sync action.</param>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public int GetHashCode(SyncAction m)
        {
            long groupId;
            long periodId;
            long recordId;

            // When all three ids are numeric the XOR of their values is hashed; otherwise the
            // joined string is. Equal strings always take the same path, so equal actions always
            // share a hash. XOR cancels matching values, so group 5, period 5, record 9 hashes
            // like 9, 9, 9: extra collisions but correct results.
            if(long.TryParse(((TalveniaDataAboutTimetableClass) m.Entity).MisGroupId, out groupId)
                && long.TryParse(((TalveniaDataAboutTimetableClass)m.Entity).MisPeriodId, out periodId)
                && long.TryParse(((TalveniaDataAboutTimetableClass)m.Entity).MisRecordId, out recordId))
            {
                return (groupId ^ periodId ^ recordId).GetHashCode();
            }

            var str = ((TalveniaDataAboutTimetableClass) m.Entity).MisGroupId
                      + ((TalveniaDataAboutTimetableClass)m.Entity).MisPeriodId
                      + ((TalveniaDataAboutTimetableClass)m.Entity).MisRecordId;
            return str.GetHashCode(); 
        }
    }
}
