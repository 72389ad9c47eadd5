/*
 * Fetches the unexplained absence records through the gateway and reduces them to one entry per
 * person per day, whose AM and PM flags are true when any record for that person and day names
 * that session.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Talvenia.MIS.ExtensionMethods;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Queries
{
    public class GetUnexplainedAbsencesQuery : IDefineASIMSQuery<IList<UnexplainedAbsenceSession>>
    {
        public IList<UnexplainedAbsenceSession> Execute()
        {
            var listOfAbsences =
                (from item in SymetroGateway.DataInterface.GetAttendanceAbsenceNotExplained().Elements()
                 select new UnexplainedAbsenceSession
                 {
                     AbsenceSessionDate = item.ToDateTime("AbsenceSessionDateTime").Date,
                     SessionAm = item.ToNonNullString("Session") == "AM",
                     SessionPm = item.ToNonNullString("Session") == "PM",
                     MisPersonId = item.ToNonNullString("MisPersonID"),
                     MisRecordId = item.ToDateTime("AbsenceSessionDateTime").ToString("yyyyMMdd")
                 }).ToList();

            // For example, an AM record and a PM record for one person on one date form one group,
            // giving one entry with both flags true. A Session value other than exactly AM or PM
            // leaves both flags false.
            return listOfAbsences
                .GroupBy(a => new { AbsenceDate = a.MisRecordId, MISStudentID = a.MisPersonId })
                .Select(group => group.First())
                .Select(item => new UnexplainedAbsenceSession
                {
                    AbsenceSessionDate = item.AbsenceSessionDate,
                    MisRecordId = item.MisRecordId,
                    MisPersonId = item.MisPersonId,
                    SessionAm = listOfAbsences.Any(a => a.MisRecordId == item.MisRecordId && a.MisPersonId == item.MisPersonId && a.SessionAm),
                    SessionPm = listOfAbsences.Any(a => a.MisRecordId == item.MisRecordId && a.MisPersonId == item.MisPersonId && a.SessionPm)
                }).ToList();
        }
    }
}
