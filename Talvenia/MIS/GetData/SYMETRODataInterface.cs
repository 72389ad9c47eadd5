using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Talvenia.Entities;
using Xml = Talvenia.MIS.SymetroDataInterfaceXmlFileNames;

namespace Talvenia.MIS.GetData
{
    /// <summary>
    /// Reads the school's datasets from SYMETRO as XML strings, each in the shape the Queries parse.
    /// With OfflineDataPath set, each dataset is read from the numbered file there instead (see
    /// SymetroDataInterfaceXmlFileNames) and no SYMETRO login takes place. Parameters narrow a
    /// dataset the same way in both cases.
    /// </summary>
    public class SYMETRODataInterface
    {
        private static readonly HashSet<string> missingPermissions = new HashSet<string>();

        private object login;

        public static string OfflineDataPath { get; set; }

        public void Login(string username, string password, int? symetroSignature)
        {
            if (string.IsNullOrEmpty(OfflineDataPath))
            {
                LoginToSymetro(username, password, symetroSignature);
            }
        }

        public void LogOut()
        {
            if (login != null)
            {
                LogOutOfSymetro();
            }
        }

        /// <summary>
        /// The SYMETRO permissions a read was refused for since the program started, comma separated.
        /// </summary>
        public static string ListMissingSYMETROPermissions()
        {
            lock (missingPermissions)
            {
                return string.Join(", ", missingPermissions.OrderBy(p => p));
            }
        }

        public string GetAddresses() { return Read(Xml.GetAddressesXmlId); }
        public string GetContacts() { return Read(Xml.GetContactsXmlId); }
        public string GetEmails() { return Read(Xml.GetEmailsXmlId); }
        public string GetGroups() { return Read(Xml.GetGroupsXmlId); }
        public string GetGroupTypes() { return Read(Xml.GetGroupTypesXmlId); }
        public string GetPersonEmails() { return Read(Xml.GetPersonEmailsXmlId); }
        public string GetPersonPhoneNumbers() { return Read(Xml.GetPersonPhoneNumbersXmlId); }
        public string GetPhoneNumbers() { return Read(Xml.GetPhoneNumbersXmlId); }
        public string GetStaff() { return Read(Xml.GetStaffXmlId); }
        public string GetStudentContactLinks() { return Read(Xml.GetStudentContactLinksXmlId); }
        public string GetStudents() { return Read(Xml.GetStudentXmlId); }
        public string GetTimetableSubjects() { return Read(Xml.GetSubjectsXmlId); }
        public string GetTimetableRooms() { return Read(Xml.GetRoomsXmlId); }
        public string GetDays() { return Read(Xml.GetDaysXmlId); }
        public string GetAllExamSeasonsXML() { return Read(Xml.GetAllExamSeasonsXmlXmlId); }
        public string GetExternalIDToPersonIDMapping() { return Read(Xml.GetExternalIdToPersonIdMappingXmlId); }
        public string GetRelationshipBetweenPeopleAndAddresses() { return Read(Xml.GetRelationshipBetweenPeopleAndAddressesXmlId); }
        public string GetMedicalConditions() { return Read(Xml.GetMedicalConditionsXmlId); }
        public string GetMedicalConditionsForPersons() { return Read(Xml.GetMedicalConditionsForPersonsXmlId); }
        public string GetAttendanceSummary() { return Read(Xml.GetAttendanceSummaryXmlId); }
        public string GetAcademicYear() { return Read(Xml.GetAcademicYearXmlId); }
        public string GetMarksheetSummaries() { return Read(Xml.GetAssessmentMarksheetSummariesXmlId); }
        public string GetBehaviourTypes() { return Read(Xml.GetBehaviourTypesXmlId); }
        public string GetAchievementTypes() { return Read(Xml.GetAchievementTypesXmlId); }

        /// <summary>
        /// Applicants; the flag is passed on for SYMETRO's admission groups (the sample school's
        /// applicants all belong to a group not yet admitted).
        /// </summary>
        public string GetPreadmissionStudents(bool excludePreviouslyAdmittedAdmissionGroups)
        {
            return Read(Xml.GetPreadmissionStudentsXmlId);
        }

        public XElement GetAttendanceAbsenceNotExplained()
        {
            return XElement.Parse(Read(Xml.GetUnexplainedAbsencesForAcademicYearXmlId));
        }

        /// <summary>
        /// Memberships of the groups in xmlGroups (only its active ones when activeOnly).
        /// </summary>
        public XDocument GetGroupMemberships(string xmlGroups, bool activeOnly)
        {
            var groupIds = XDocument.Parse(xmlGroups).Descendants("Group")
                .Where(g => !activeOnly || (string)g.Element("IsActive") == "A")
                .Select(g => (string)g.Element("BaseGroupID")).ToList();
            return Keep(Read(Xml.GetGroupMembershipsXmlId), m => groupIds.Contains((string)m.Element("BaseGroupID")));
        }

        /// <summary>Timetabled lessons whose period starts between the two dates, both days included.</summary>
        public string GetXmlStudentTimetables(DateTime startDate, DateTime endDate)
        {
            return Keep(Read(Xml.GetStudentTimetablesXmlId), t => ((DateTime)t.Element("PeriodStart")).Date >= startDate.Date && ((DateTime)t.Element("PeriodStart")).Date <= endDate.Date).ToString();
        }

        /// <summary>
        /// The season's exam entries of the given people: one ExamTimeTableEntry per sitting, or when
        /// useUnseated the candidate report (one Student per person, one Sitting per exam, no room or seat).
        /// </summary>
        public string GetExamTimeTableForStudents(IList<int> personIds, int seasonId, bool useUnseated)
        {
            var entries = Keep(Read(Xml.GetExamTimeTableForStudentsXmlId),
                e => (int)e.Element("SeasonID") == seasonId && personIds.Contains((int)e.Element("PersonID")));
            if (!useUnseated)
            {
                return entries.ToString();
            }

            return new XElement("IndividualCandidateTimeTableReport",
                entries.Root.Elements().GroupBy(e => (string)e.Element("PersonID")).Select(person => new XElement("Student",
                    new XAttribute("PersonId", person.Key),
                    new XAttribute("ExamNumber", (string)person.First().Element("ExamNumber")),
                    new XAttribute("Name", (string)person.First().Element("PersonName")),
                    new XAttribute("CurrentReg", (string)person.First().Element("CurrentReg")),
                    new XAttribute("Season", (string)person.First().Element("SeasonName")),
                    new XAttribute("CurrentYear", (string)person.First().Element("CurrentYear")),
                    person.Select(e => new XElement("Sitting",
                        new XAttribute("Board", (string)e.Element("BoardAbbreviation")),
                        new XAttribute("Component", (string)e.Element("ComponentTitle")),
                        new XAttribute("ExamDate", (string)e.Element("ExamDate")),
                        new XAttribute("Duration", (string)e.Element("Duration")),
                        new XAttribute("Element", (string)e.Element("ElementTitle")),
                        new XAttribute("Level", (string)e.Element("Level")),
                        new XAttribute("Time", (string)e.Element("ComponentSittingTime"))))))).ToString();
        }

        /// <summary>
        /// Incidents of the given people in the academic year academicYearOffset years from the
        /// current one (0 = this year), from earliestDate on when given.
        /// </summary>
        public string GetBehaviourIncidentsForAcademicYear(IEnumerable<int> personIds, int academicYearOffset, DateTime? earliestDate)
        {
            return InYear(Xml.GetBehaviourIncidentsForAcademicYearXmlId, personIds, "PersonId", "EventDate", academicYearOffset, earliestDate).ToString();
        }

        /// <summary>Achievements read as GetBehaviourIncidentsForAcademicYear reads incidents.</summary>
        public string GetAchievementsForAcademicYear(IEnumerable<int> personIds, int academicYearOffset, DateTime? earliestDate)
        {
            return InYear(Xml.GetAchievementsForAcademicYearXmlId, personIds, "PersonId", "EventDate", academicYearOffset, earliestDate).ToString();
        }

        /// <summary>The given marksheets with their results entered from earliestDate on (all when null).</summary>
        public string GetMarksheetDetails(List<MarksheetSummary> marksheets, DateTime? earliestDate)
        {
            var ids = marksheets.Select(m => m.Id).ToList();
            var doc = Keep(Read(Xml.GetAssessmentMarksheetsXmlId), m => ids.Contains((int)m.Element("Id")));
            doc.Descendants("Results").Elements().Where(r => earliestDate.HasValue && (DateTime)r.Element("EntryDate") < earliestDate.Value).Remove();
            return doc.ToString();
        }

        /// <summary>Dinner money statements of the given students, with their transactions from the given day on.</summary>
        public string GetDinnerMoneyStatementStudents(List<int> personIds, DateTime from)
        {
            return Statements(Xml.GetDinnerMoneyStatementStudentsXmlId, personIds, from);
        }

        /// <summary>Dinner money statements of the given employees, with their transactions from the given day on.</summary>
        public string GetDinnerMoneyStatementStaff(List<int> personIds, DateTime from)
        {
            return Statements(Xml.GetDinnerMoneyStatementStaffXmlId, personIds, from);
        }

        /// <summary>
        /// Records a payment made through Talvenia on the person's SYMETRO dinner money account; false
        /// when it was not recorded (no such account, or reading offline).
        /// </summary>
        public bool WriteDinnerMoney(string misId, long reference, decimal amount, DateTime date)
        {
            if (!string.IsNullOrEmpty(OfflineDataPath))
            {
                return false;
            }

            if (login == null)
            {
                throw new InvalidOperationException("Log in to SYMETRO before writing to it.");
            }

            return WriteToSymetro(int.Parse(misId), reference, amount, date);
        }

        public List<int> CheckBehavioursPresentThisAcademicYear(IEnumerable<int> personIds)
        {
            return PeopleIn(InYear(Xml.GetBehaviourIncidentsForAcademicYearXmlId, personIds, "PersonId", "EventDate", 0, null).Root.Elements(), "PersonId");
        }

        public List<int> CheckAchievementsPresentThisAcademicYear(IEnumerable<int> personIds)
        {
            return PeopleIn(InYear(Xml.GetAchievementsForAcademicYearXmlId, personIds, "PersonId", "EventDate", 0, null).Root.Elements(), "PersonId");
        }

        /// <summary>People with a marksheet result dated in this academic year.</summary>
        public List<int> CheckAssessmentDataPresentThisAcademicYear(IEnumerable<int> personIds)
        {
            var year = AcademicYear(0);
            var ids = personIds.ToList();
            return PeopleIn(XDocument.Parse(Read(Xml.GetAssessmentMarksheetsXmlId)).Descendants("Results").Elements()
                .Where(r => ids.Contains((int)r.Element("StudentMisID")) && Within((DateTime)r.Element("ResultDate"), year)), "StudentMisID");
        }

        /// <summary>People given a detention for an incident this academic year.</summary>
        public List<int> CheckDetentionDataPresentThisAcademicYear(IEnumerable<int> personIds)
        {
            return PeopleIn(InYear(Xml.GetBehaviourIncidentsForAcademicYearXmlId, personIds, "PersonId", "EventDate", 0, null).Root.Elements()
                .Where(b => ((string)b.Element("Action") ?? string.Empty).IndexOf("Detention", StringComparison.OrdinalIgnoreCase) > -1), "PersonId");
        }

        private string Statements(string dataset, List<int> personIds, DateTime from)
        {
            var statements = Keep(Read(dataset), s => personIds.Contains((int)s.Element("PersonID")));
            statements.Descendants("Transaction").Where(t => ((DateTime)t.Element("Date")).Date < from.Date).Remove();
            return statements.ToString();
        }

        private XDocument InYear(string dataset, IEnumerable<int> personIds, string personElement, string dateElement, int academicYearOffset, DateTime? earliestDate)
        {
            var year = AcademicYear(academicYearOffset);
            var ids = personIds.ToList();
            return Keep(Read(dataset), r => ids.Contains((int)r.Element(personElement))
                && Within((DateTime)r.Element(dateElement), year) && (!earliestDate.HasValue || (DateTime)r.Element(dateElement) >= earliestDate.Value));
        }

        private Tuple<DateTime, DateTime> AcademicYear(int offset)
        {
            var year = XDocument.Parse(GetAcademicYear()).Descendants("AcademicYear").First();
            return Tuple.Create(((DateTime)year.Element("Start")).AddYears(offset), ((DateTime)year.Element("End")).AddYears(offset));
        }

        private static bool Within(DateTime date, Tuple<DateTime, DateTime> year)
        {
            return date.Date >= year.Item1.Date && date.Date <= year.Item2.Date;
        }

        private static List<int> PeopleIn(IEnumerable<XElement> rows, string personElement)
        {
            return rows.Select(r => (int)r.Element(personElement)).Distinct().ToList();
        }

        /// <summary>The dataset with only the root's children that pass keep (a dataset SYMETRO does not hold reads as empty).</summary>
        private static XDocument Keep(string xml, Func<XElement, bool> keep)
        {
            var doc = string.IsNullOrEmpty(xml) ? new XDocument(new XElement("Rows")) : XDocument.Parse(xml);
            doc.Root.Elements().Where(e => !keep(e)).Remove();
            return doc;
        }

        private string Read(string dataset)
        {
            if (!string.IsNullOrEmpty(OfflineDataPath))
            {
                var file = Path.Combine(OfflineDataPath, dataset);
                return File.Exists(file) ? File.ReadAllText(file) : string.Empty;
            }

            if (login == null)
            {
                throw new InvalidOperationException("Log in to SYMETRO before reading from it.");
            }

            return ReadFromSymetro(dataset);
        }

        // SYMETRO's own types are only touched in the methods below, so offline reads never load its
        // assemblies.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoginToSymetro(string username, string password, int? symetroSignature)
        {
            if (string.IsNullOrEmpty(SYMETRO.Entities.Cache.ConnectINIDirectoryLocation))
            {
                SYMETRO.Entities.Cache.ConnectINIDirectoryLocation = SymetroIntegrationDetails.Current.SymetroAssemblyPath;
            }

            var symetroLogin = new SYMETRO.Processes.Login();
            symetroLogin.Init(symetroSignature ?? symetroLogin.GetDatabaseSignature(username, password, "TPA1", true), username, password);
            SYMETRO.Entities.Cache.ThirdPartyLogin = true;
            login = symetroLogin;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LogOutOfSymetro()
        {
            ((SYMETRO.Processes.Login)login).Logout();
            login = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool WriteToSymetro(int personId, long reference, decimal amount, DateTime date)
        {
            return new SYMETRO.Processes.TPDinnerMoney().WritePayment(personId, reference, amount, date);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ReadFromSymetro(string dataset)
        {
            try
            {
                return new SYMETRO.Processes.TPDataExport().GetXml(dataset);
            }
            catch (SYMETRO.Processes.PermissionsNotSuppliedException ex)
            {
                lock (missingPermissions)
                {
                    missingPermissions.Add(ex.Message);
                }
                throw;
            }
        }
    }
}
