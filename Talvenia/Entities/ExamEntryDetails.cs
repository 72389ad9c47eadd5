using System;

namespace Talvenia.Entities
{
    /// <summary>
    /// One exam sitting of a candidate; Room and Seat are empty in an unseated timetable.
    /// </summary>
    public class ExamEntryDetails
    {
        public DateTime? Date { get; set; }
        public string Start { get; set; }
        public string Duration { get; set; }
        public string Board { get; set; }
        public string Level { get; set; }
        public string Element { get; set; }
        public string Component { get; set; }
        public string Room { get; set; }
        public string Seat { get; set; }
    }
}
