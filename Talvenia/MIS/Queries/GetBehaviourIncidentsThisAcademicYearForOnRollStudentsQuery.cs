/*
 * Reads this academic year's behaviour incidents for on-roll students from SYMETRO, can keep only
 * chosen behaviour codes, and maps each Behaviour element to a BehaviourIncident. The constructor
 * stores an optional earliest date and code list. Execute first runs GetOnRollStudentIDsQuery for
 * the student IDs, passes them with the date to the gateway, then filters and projects the XML
 * into a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Talvenia.MIS.ExtensionMethods;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Queries
{
    public class GetBehaviourIncidentsThisAcademicYearForOnRollStudentsQuery : IDefineASIMSQuery<IList<BehaviourIncident>>
    {
        private readonly DateTime? earliestDateToRead;
        private readonly IList<BehaviourTypeToSync> behaviourTypes;
        
        public GetBehaviourIncidentsThisAcademicYearForOnRollStudentsQuery(DateTime? earliestDateToRead, IList<BehaviourTypeToSync> behaviourTypes)
        {
            this.earliestDateToRead = earliestDateToRead;
            this.behaviourTypes = behaviourTypes;
        }

        public IList<BehaviourIncident> Execute()
        {
            // The on-roll ID query runs here, before the incidents request. Descendants gathers
            // Behaviour elements at any depth in the response.
            var allBehaviourIncidents = SymetroGateway.DataInterface.GetBehaviourIncidentsForAcademicYear(
                    new GetOnRollStudentIDsQuery().Execute(), 0, this.earliestDateToRead).ToXDocument().Descendants("Behaviour");

            // A null or empty code list means no filtering, so every incident SYMETRO returns is
            // kept.
            if (behaviourTypes != null && behaviourTypes.Any())
            {
                // The code list is rebuilt by Select for each incident. Each element's Code text
                // is compared exactly, case included, with every BehaviourCode. The filter is
                // deferred and runs only when ToList enumerates.
                allBehaviourIncidents = allBehaviourIncidents.Where(w => behaviourTypes.Select(s => s.BehaviourCode).Contains(w.ToNonNullString("Code")));
            }

            // One BehaviourIncident is produced per element that passed the filter, and the
            // results are copied into a list.
            return (from item in allBehaviourIncidents
                    select new BehaviourIncident
                               {
                                   // Dates go through ToSqlDbCompatibleDate so values read from
                                   // SYMETRO can be stored in a SQL date column.
                                   MisRecordId = item.ToNonNullString("Id"),
                                   MisPersonId = item.ToNonNullString("PersonId"),
                                   Description = item.ToNonNullString("Description"),
                                   EventDate = item.ToDateTime("EventDate").ToSqlDbCompatibleDate(),
                                   Points = item.ToInt("Points"),
                                   Action = item.ToNonNullString("Action"),
                                   ActionDate = item.ToDateTime("ActionDate").ToSqlDbCompatibleDate(),
                                   Comments = item.ToNonNullString("Comments"),
                                   RecordedBy = item.ToNonNullString("RecordedBy"),
                                   Location = item.ToNonNullString("Location"),
                                   Time = item.ToNonNullString("Time"),
                                   LessonInformation = item.ToNonNullString("LessonInformation"),
                                   ActivityType = item.ToNonNullString("ActivityType"),
                                   TypeOfBullying = item.ToNonNullString("TypeOfBullying"),
                                   RecordedOn = item.ToDateTime("RecordedOn").ToSqlDbCompatibleDate(),
                                   Status = item.ToNonNullString("Status"),
                                   Role = item.ToNonNullString("Role"),
                                   ActionedBy = item.ToNonNullString("ActionedBy")
                               }).ToList();
        }
    }
}
