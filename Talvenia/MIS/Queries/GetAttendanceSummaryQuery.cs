/*
 * Reads the attendance summary from SYMETRO and turns each StudentAttendanceSummary element into
 * an AttendanceSummary holding the student's ID and five mark counts. The response is converted
 * once to an XDocument, then projected with a LINQ query and copied into a list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Talvenia.MIS.ExtensionMethods;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Queries
{
    public class GetAttendanceSummaryQuery : IDefineASIMSQuery<IList<AttendanceSummary>>
    {
        /// <summary>
        /// Returns an IList of AttendanceSummary objects containing attendance information about students recorded within SYMETRO.
        /// </summary>
        /// <returns>The Summary of Attendance Marks held within SYMETRO.</returns>
        public IList<AttendanceSummary> Execute()
        {
            var aSummaries = SymetroGateway.DataInterface.GetAttendanceSummary().ToXDocument();

            // Descendants is used at both levels, so summary elements at any depth under any
            // StudentAttendanceSummarys element are picked up. If there are none, the result is an
            // empty list.
            return
                (from item in aSummaries.Descendants("StudentAttendanceSummarys").Descendants("StudentAttendanceSummary")
                 select new AttendanceSummary
                            {
                                MisID = item.ToNonNullString("StudentID"),
                                MarksPresent = item.ToInt("Present"),
                                MarksLate = item.ToInt("Late"), 
                                MarksAuthorisedAbsent = item.ToInt("AuthorisedAbsent"), 
                                MarksUnAuthorisedAbsent = item.ToInt("UnauthorisedAbsent"),
                                MarksEducationalActivity = item.ToInt("EducationalActivity")
                            }).ToList();
        }
    }
}
