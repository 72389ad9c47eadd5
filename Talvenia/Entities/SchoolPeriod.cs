using System;

namespace Talvenia.Entities
{
    /// <summary>
    /// Plain holder for one timetable period.
    /// </summary>
    public class SchoolPeriod
    {
        public string EventInstanceID { get; set; }

        public int PeriodNumber {get; set;}

        public string PeriodName { get; set; }

        public TimeSpan PeriodStart { get; set; }
    }
}
