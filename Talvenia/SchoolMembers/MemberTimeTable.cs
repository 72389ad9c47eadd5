using System.Collections.Generic;

namespace Talvenia.SchoolMembers
{
    /// <summary>
    /// Summary description for MemberTimetable.
    /// </summary>
    public class MemberTimetableCollection
    {
        /// <summary>
        /// Pairs a member's MISID with its timetable as prerendered HTML.
        /// </summary>
        public long MISID { get; set; }

        public string timetableHtml { get; set; }
    }

    public class MemberTimetable
    {
        /// <summary>
        /// Initializes a new instance of the MemberTimetable class.
        /// </summary>
        /// <returns></returns>
        public MemberTimetable()
        {
            // Periods starts as an empty list so callers can add without a null check.
            Periods = new List<Entities.MemberTimetablePeriod>();
        }

		public long MISID { get; set; }

		/// <summary>
		/// Is this a student (true) or a staff memeber (false)
		/// </summary>
		public bool isStudent { get; set; }

		public List<Entities.MemberTimetablePeriod> Periods { get; set; }

	}
}
