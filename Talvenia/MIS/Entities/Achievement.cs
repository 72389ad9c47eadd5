/*
 * Data holder for one achievement record of a person: its code, points, award, and who recorded
 * and awarded it. Only RecordedOn is nullable; the other dates default to DateTime.MinValue.
 */
using System;

namespace Talvenia.MIS.Entities 
{
    public class Achievement
    {
        public int Id { get; set; }

        public string Code { get; set; }

        public int PersonId { get; set; }

        public string Description { get; set; }

        public DateTime EventDate { get; set; }

        public int Points { get; set; }

        public string Award { get; set; }

        public DateTime AwardDate { get; set; }

        public string Comments { get; set; }

        public string RecordedBy { get; set; }

        public DateTime? RecordedOn { get; set; }

        public string AwardedBy { get; set; }

        public string ActivityType { get; set; }

        public string LessonInfo { get; set; }
    }
}
