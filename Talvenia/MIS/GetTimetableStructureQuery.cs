/*
 * Reads MIS student timetables from the start date to an end date derived from daysToRead. It
 * parses the returned XML once and splits it into the five lists of a MisTimetableStructure.
 */
using System;
using System.Linq;
using Talvenia.MIS.Entities;
using Talvenia.MIS.ExtensionMethods;
using Talvenia.MIS.Queries;

namespace Talvenia.MIS
{
    public class GetTimetableStructureQuery : IDefineASIMSQuery<MisTimetableStructure>
    {
        private readonly DateTime startDate;
        private readonly int daysToRead;

        public GetTimetableStructureQuery(DateTime startDate, int daysToRead)
        {
            this.startDate = startDate;
            this.daysToRead = daysToRead;
        }

        public MisTimetableStructure Execute()
        {
            var misTimetableStructure = new MisTimetableStructure();
            // The end date comes from GetEndDateForTimetableReadQuery, and the XML string is
            // parsed into one XDocument that all five extractions below share.
            var xDocument = SymetroGateway.DataInterface.GetXmlStudentTimetables(startDate, new GetEndDateForTimetableReadQuery(daysToRead).Execute()).ToXDocument();
            // Distinct drops repeated student-class entries using the element type's own equality;
            // the other four lists keep any duplicates.
            misTimetableStructure.StudentClasses = xDocument.GetTimetableClassStudents().Distinct().ToList();
            misTimetableStructure.Periods = xDocument.GetTimetablePeriods().ToList();
            misTimetableStructure.Classes = xDocument.GetTimetableClasses().ToList();
            misTimetableStructure.Rooms = xDocument.GetTimetableClassRooms().ToList();
            misTimetableStructure.Supervisors =xDocument.GetTimetableClassSupervisors().ToList();
            return misTimetableStructure;
        }
    }
}
