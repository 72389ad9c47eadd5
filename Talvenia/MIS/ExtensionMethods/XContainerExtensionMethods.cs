/*
 * Reads a whole-school timetable XML document and turns each Timetable row under Timetables into
 * typed records: classes, students, supervisors and rooms keyed by record, period and group IDs,
 * plus one period per EventInstanceID. Each method is an independent deferred LINQ query over the
 * same container. The XML is walked again each time a result is enumerated, and no state is shared
 * between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.ExtensionMethods
{
    public static class XContainerExtensionMethods
    {
        /// <summary>
        /// Parses the timetable XML for the timetable class elements found in the SYMETRO.XML document containing the entire school's timetable for the defined period
        /// </summary>
        public static IEnumerable<TimetableClass> GetTimetableClasses(this XContainer timetableXml)
        {
            // Rows whose SubjectID comes back null or empty are dropped after projection. Distinct
            // then uses the TimetableClass default equality comparer, so duplicate rows collapse
            // only as far as that type's Equals allows.
            return timetableXml.Descendants("Timetables").Descendants("Timetable")
                .Select(item => new TimetableClass
                {
                    MisGroupId = item.ToNonNullString("BaseGroupID"),
                    MisPeriodId = item.ToNonNullString("EventInstanceID"),
                    MisRecordId = item.ToNonNullString("SubjectID")
                })
                .Where(a => !string.IsNullOrEmpty(a.MisRecordId))
                .Distinct();
        }

        /// <summary>
        /// Parses the timetable XML for the student data found in the SYMETRO.XML document containing the entire school's timetable for the defined period
        /// </summary>
        public static IEnumerable<TimetableClassStudent> GetTimetableClassStudents(this XContainer timetableXml)
        {
            // This walks the same rows as the class list but keys them by StudentID, so a row with
            // no student is skipped even if it has a subject.
            return timetableXml.Descendants("Timetables").Descendants("Timetable")
                .Select(item => new TimetableClassStudent
                {
                    MisRecordId = item.ToNonNullString("StudentID"),
                    MisPeriodId = item.ToNonNullString("EventInstanceID"),
                    MisGroupId = item.ToNonNullString("BaseGroupID")
                })
                .Where(a => !string.IsNullOrEmpty(a.MisRecordId))
                .Distinct();
        }

        public static IEnumerable<TimetableClassSupervisor> GetTimetableClassSupervisors(this XContainer timetableXml)
        {
            // EmployeeID becomes the record ID, and rows where it is null or empty are dropped
            // before Distinct.
            return timetableXml.Descendants("Timetables").Descendants("Timetable")
                            .Select(item => new TimetableClassSupervisor
                            {
                                MisRecordId = item.ToNonNullString("EmployeeID"),
                                MisPeriodId = item.ToNonNullString("EventInstanceID"),
                                MisGroupId = item.ToNonNullString("BaseGroupID")
                            })
                            .Where(a => !string.IsNullOrEmpty(a.MisRecordId))
                            .Distinct();
        }

        public static IEnumerable<TimetableClassRoom> GetTimetableClassRooms(this XContainer timetableXml)
        {
            // Rooms come from LocationID, and rows without one are left out, as in the other
            // lists.
            return timetableXml.Descendants("Timetables").Descendants("Timetable")
                .Select(item => new TimetableClassRoom
                {
                    MisRecordId = item.ToNonNullString("LocationID"),
                    MisPeriodId = item.ToNonNullString("EventInstanceID"),
                    MisGroupId = item.ToNonNullString("BaseGroupID")
                })
                .Where(a => !string.IsNullOrEmpty(a.MisRecordId))
                .Distinct();
        }

        /// <summary>
        /// Lists the lesson instances (periods) in the timetable XML, one per EventInstanceID, named
        /// and timed from the first Timetable row that holds it.
        /// </summary>
        public static IEnumerable<TimetablePeriod> GetTimetablePeriods(this XContainer timetableXml)
        {
            // Rows with no EventInstanceID are removed before grouping so that they cannot form a
            // single empty-keyed period. Groups come out in the order of each key's first row, and
            // every group holds at least one row, so First() cannot throw. For example, rows with
            // IDs A, B, A give periods A and B, and period A's name, number and start come from
            // the first A row.
            return timetableXml.Descendants("Timetables").Descendants("Timetable")
                .Where(item => !string.IsNullOrEmpty(item.ToNonNullString("EventInstanceID")))
                .GroupBy(item => item.ToNonNullString("EventInstanceID"))
                .Select(period => new TimetablePeriod
                {
                    MisID = period.Key,
                    PeriodName = period.First().ToNonNullString("PeriodName"),
                    PeriodNumber = period.First().ToInt("PeriodNumber"),
                    PeriodStart = period.First().ToDateTime("PeriodStart")
                });
        }
    }
}
