namespace Talvenia.Entities
{
    /// <summary>
    /// Summary description for MemberTimetablePeriod.
    /// </summary>
    public class MemberTimetablePeriod
    {

        /// <summary>
        /// Initializes a new instance of the MemberTimetablePeriod class.
        /// </summary>
        /// <returns></returns>
        public MemberTimetablePeriod()
        { }

		/// <summary>
		/// MIS identifier of the member this period belongs to.
		/// </summary>
		public long MISID { get; set; }

		public string PeriodName { get; set; }

        public string PeriodNumber { get; set; }

        public string Subject { get; set; }

        public string TeacherName { get; set; }

        public string RoomName { get; set; }

        public string ClassCode { get; set; }

        public string PeriodID { get; set; }

        /// <summary>
        /// True when the period falls in the second week of the timetable.
        /// </summary>
        public bool isWeek2 { get; set; }
    }
}
