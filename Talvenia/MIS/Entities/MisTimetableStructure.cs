/*
 * Holds the five timetable lists (student classes, periods, classes, supervisors and rooms) as
 * settable properties, with no logic of its own.
 */
using System.Collections.Generic;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Entities
{
    public class MisTimetableStructure
    {
        public IList<TimetableClassStudent> StudentClasses { get; set; }
        public IList<TimetablePeriod> Periods { get; set; }
        public IList<TimetableClass> Classes { get; set; }
        public IList<TimetableClassSupervisor> Supervisors { get; set; }
        public IList<TimetableClassRoom> Rooms { get; set; }
    }
}
