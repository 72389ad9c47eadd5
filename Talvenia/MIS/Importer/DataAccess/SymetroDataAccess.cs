namespace Talvenia.MIS.Importer.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Talvenia.MIS.Entities;
    using Talvenia.MIS.ExtensionMethods;
    using Talvenia.MIS.Queries;
    using Talvenia.MIS.SyncGateway;

    /// <summary>
    /// Reads the school from SYMETRO through the data interface (SymetroGateway), using the
    /// Queries and the SymetroDataCache, and writes dinner money payments back.
    /// </summary>
    public class SymetroDataAccess : IMisDataAccess
    {
        /// <summary>
        /// The number of timetabled days read from today.
        /// </summary>
        private const int TimetableDaysToRead = 10;

        private readonly SymetroCredentials credentials;
        private readonly ILog log;
        /// <summary>
        /// GetMembers and GetStudentContactDetails record what they last read here. GetAddresses
        /// builds from both, so it must come after them.
        /// </summary>
        private List<Member> membersRead = new List<Member>();
        private List<MemberContactDetail> contactLinksRead = new List<MemberContactDetail>();
        private MisAddress addresses;

        /// <param name="log">May be null (the data sampler passes none).</param>
        public SymetroDataAccess(SymetroCredentials credentials, ILog log)
        {
            this.credentials = credentials;
            this.log = log;
        }

        /// <summary>
        /// Signs in to SYMETRO, which also clears the data cache; a refused sign-in throws.
        /// </summary>
        public bool Initialize()
        {
            SymetroToTalvenia.Current.Login(credentials.SymetroPath, credentials.SymetroUser, credentials.SymetroPassword, credentials.SymetroSignature);
            // Dropping the address cache makes each sign-in read addresses afresh.
            addresses = null;
            return true;
        }

        public IEnumerable<AttendanceSummary> GetAttendanceSummaries()
        {
            return new GetAttendanceSummaryQuery().Execute();
        }

        public IEnumerable<UnexplainedAbsenceSession> GetUnexplainedAbsences()
        {
            return new GetUnexplainedAbsencesQuery().Execute();
        }

        public AcademicYear GetAcademicYear()
        {
            return new GetAcademicYearQuery().Execute();
        }

        /// <summary>
        /// Reads this academic year's achievements of the students on roll, filtered to the given
        /// types (null or empty: all types) and to those on or after the earliest date, and hands
        /// them to the callback one student batch at a time.
        /// </summary>
        public void GetAchievementsByBatch(List<AchievementTypeToSync> achievementTypesToSync, DateTime? achievementEarliestDateToSync, Action<List<SyncGateway.Achievement>> achievementsBatchReceived)
        {
            // For example, 1,234 students make three reads of 500, 500 and 234. With no students
            // on roll, the callback is never called.
            const int studentsPerBatch = 500;
            var studentIds = new GetOnRollStudentIDsQuery().Execute();
            for (var i = 0; i < studentIds.Count; i += studentsPerBatch)
            {
                var achievements = SymetroGateway.DataInterface
                    .GetAchievementsForAcademicYear(studentIds.Skip(i).Take(studentsPerBatch).ToList(), 0, achievementEarliestDateToSync)
                    .ToXDocument().Descendants("Achievement");

                // The type filter runs here, after the whole batch has been read.
                if (achievementTypesToSync != null && achievementTypesToSync.Any())
                {
                    achievements = achievements.Where(a => achievementTypesToSync.Any(t => t.AchievementCode == a.ToNonNullString("Code")));
                }

                // Each call gets a finished list. The list can be empty when the filter removes
                // everything.
                achievementsBatchReceived(achievements.Select(item => new SyncGateway.Achievement
                {
                    MisRecordId = item.ToNonNullString("Id"),
                    MisPersonId = item.ToNonNullString("PersonId"),
                    Description = item.ToNonNullString("Description"),
                    EventDate = item.ToDateTime("EventDate").ToSqlDbCompatibleDate(),
                    Points = item.ToInt("Points"),
                    Award = item.ToNonNullString("Award"),
                    AwardDate = item.ToDateTime("AwardDate").ToSqlDbCompatibleDate(),
                    Comments = item.ToNonNullString("Comments"),
                    RecordedBy = item.ToNonNullString("RecordedBy"),
                    RecordedOn = item.ToNullableDateTime("RecordedOn"),
                    AwardedBy = item.ToNonNullString("AwardedBy"),
                    ActivityType = item.ToNonNullString("ActivityType"),
                    LessonInformation = item.ToNonNullString("LessonInfo")
                }).ToList());
            }
        }

        public IEnumerable<BehaviourIncident> GetBehaviours(List<BehaviourTypeToSync> behaviourTypes, DateTime? earliestDateToSync)
        {
            return new GetBehaviourIncidentsThisAcademicYearForOnRollStudentsQuery(earliestDateToSync, behaviourTypes).Execute();
        }

        public IEnumerable<MarksheetDetail> GetAssessmentMarksheets(IEnumerable<MarksheetSummaryToUpdate> marksheets, DateTime? assessmentMarksheetsEarliestDateToRead)
        {
            return new GetMarksheetDetailsQuery(marksheets.ToList(), assessmentMarksheetsEarliestDateToRead).Execute();
        }

        public IEnumerable<GroupMembership> GetGroupMembershipsByBatch(bool importOnlyActiveGroups)
        {
            return new GetGroupMembershipsQuery(importOnlyActiveGroups ? GroupTypes.Active : GroupTypes.All).Execute().ToList();
        }

        public IEnumerable<Group> GetGroups(bool importOnlyActiveGroups)
        {
            return new GetGroupsQuery(importOnlyActiveGroups ? GroupTypes.Active : GroupTypes.All).Execute().ToList();
        }

        /// <summary>
        /// The conditions the given members have (each once) followed by the members' links to them.
        /// </summary>
        public IEnumerable<TalveniaDataObject> GetMedicalConditions(IEnumerable<string> selectedMemberIds)
        {
            // Only MisID is set on these members.
            var medical = selectedMemberIds.Select(id => new Member { MisID = id }).ToList().RationaliseMisMedicalConditions();
            // A condition shared by several members is listed once, as its first occurrence. Every
            // relationship is kept. Conditions come before relationships.
            return medical.MedicalCondition.GroupBy(c => c.MisID).Select(g => g.First()).Cast<TalveniaDataObject>()
                .Concat(medical.MedicalConditionRelationship)
                .ToList();
        }

        public IEnumerable<Member> GetAllStudents()
        {
            return new GetMembersQuery(MemberTypes.Students, null).Execute();
        }

        public IEnumerable<Member> GetMembers(MemberTypes membersToImport, bool? excludePreviouslyAdmittedAdmissionGroups)
        {
            // Kept for GetAddresses.
            membersRead = new GetMembersQuery(membersToImport, excludePreviouslyAdmittedAdmissionGroups).Execute().ToList();
            return membersRead;
        }

        /// <summary>
        /// The active contacts, as members with the Student role (they are the students' contacts).
        /// </summary>
        public IEnumerable<Member> GetContacts()
        {
            SymetroDataCache.Current.GetXmlDataForContactImport();
            return SymetroDataCache.Current.XContacts.Descendants("Contact")
                .Where(c => c.ToNonNullString("Active") == "T")
                .Select(c => new Member
                {
                    MisID = c.ToNonNullString("PersonID"),
                    Forename = c.ToNonNullString("Forename"),
                    Surname = c.ToNonNullString("Surname"),
                    Title = c.ToNonNullString("Title"),
                    Salutation = c.ToNonNullString("Salutation"),
                    Addressee = c.ToNonNullString("Addressee"),
                    Active = true,
                    Role = Roles.Student
                })
                .ToList();
        }

        /// <summary>
        /// The addresses of the members last read and of the contacts of the links last read, with
        /// the people's links to them; read once per sign-in.
        /// </summary>
        public MisAddress GetAddresses()
        {
            // Only Initialize and GetStudentContactDetails clear this cache; GetMembers does not.
            // After GetAddresses, new members are included only after one of those two runs.
            return addresses ?? (addresses = membersRead.RationaliseMisAddresses(contactLinksRead));
        }

        public IEnumerable<MemberEmail> GetEmails(bool fetchPreAdmissionStudents, bool excludePreviouslyAdmittedAdmissionGroups = false)
        {
            LoadContactData(fetchPreAdmissionStudents, excludePreviouslyAdmittedAdmissionGroups);
            return SymetroDataCache.Current.XFilteredEmails.Descendants("PersonEmail")
                .Where(p => p.Element("EmailAddress") != null)
                .Select(p => new MemberEmail
                {
                    MemberId = p.ToNonNullString("PersonID"),
                    IsMain = p.Element("EmailAddress").ToNonNullString("IsMainEmail") == "T",
                    Email = p.Element("EmailAddress").ToNonNullString("Email_Address").Trim()
                })
                .ToList();
        }

        /// <summary>
        /// The mobile numbers, in international form; a number that can't be converted is left out.
        /// </summary>
        public IEnumerable<MemberPhone> GetPhoneNumbers(bool fetchPreAdmissionStudents, bool excludePreviouslyAdmittedAdmissionGroups = false)
        {
            LoadContactData(fetchPreAdmissionStudents, excludePreviouslyAdmittedAdmissionGroups);
            var phones = new List<MemberPhone>();
            foreach (var p in SymetroDataCache.Current.XFilteredPhones.Descendants("PersonPhone").Where(p => p.Element("Telephone") != null))
            {
                // A failed conversion leaves out only that number and is logged when a log was
                // given. The other numbers are still read.
                try
                {
                    phones.Add(new MemberPhone
                    {
                        MemberId = p.ToNonNullString("PersonID"),
                        IsMain = p.Element("Telephone").ToNonNullString("IsMainTelephone") == "T",
                        Phone = p.Element("Telephone").ToNonNullString("TelephoneNumber").ConvertMobileNumberToInternational()
                    });
                }
                catch (Exception ex)
                {
                    if (log != null) log.ScLogWarn(string.Format("Mobile number of person {0} left out: {1}", p.ToNonNullString("PersonID"), ex.Message));
                }
            }

            return phones;
        }

        public IEnumerable<MemberContactDetail> GetStudentContactDetails(bool fetchPreAdmissionStudents, bool excludePreviouslyAdmittedAdmissionGroups = false)
        {
            LoadContactData(fetchPreAdmissionStudents, excludePreviouslyAdmittedAdmissionGroups);
            contactLinksRead = SymetroDataCache.Current.XContactDetails.Descendants("StudentContact")
                .Select(l => new MemberContactDetail
                {
                    MemberMisID = l.ToNonNullString("Student"),
                    ContactDetailMisID = l.ToNonNullString("Contact"),
                    Priority = l.ToNonNullString("Priority").ParsePriority(),
                    HasParentalResponsability = l.ToNonNullString("ParentalResponsibility") == "T",
                    IsNonResident = false,
                    IsSelf = false
                })
                .ToList();
            // The addresses depend on the links just read, so they are built again on the next
            // GetAddresses.
            addresses = null;
            return contactLinksRead;
        }

        public IEnumerable<TimetableSubject> GetTimetableSubjects()
        {
            return new GetTimetableSubjectQuery().Execute();
        }

        public IEnumerable<TimetableRoom> GetTimetableRooms()
        {
            return new GetTimetableRoomQuery().Execute();
        }

        public MisTimetableStructure GetTimetableStructure()
        {
            // The timetable is read from today, in local time, for TimetableDaysToRead days.
            return new GetTimetableStructureQuery(DateTime.Today, TimetableDaysToRead).Execute();
        }

        /// <summary>
        /// The students on roll whose record marks them as having free school meals.
        /// </summary>
        public IEnumerable<FreeSchoolMealMembership> GetFreeSchoolMealMemberships()
        {
            // Students in XStudents who are not on roll are dropped. A student listed twice there
            // gives two entries.
            var onRoll = new HashSet<string>(GetAllStudents().Select(s => s.MisID));
            return SymetroDataCache.Current.XStudents.Descendants("Student")
                .Where(s => s.ToNonNullString("FreeSchoolMeals") == "T" && onRoll.Contains(s.ToNonNullString("PersonID")))
                .Select(s => new FreeSchoolMealMembership { MisPersonId = s.ToNonNullString("PersonID") })
                .ToList();
        }

        public bool WriteDinnerMoney(PaymentsReceivedThroughTalvenia paymentReceivedThroughTalvenia)
        {
            return SymetroGateway.DataInterface.WriteDinnerMoney(paymentReceivedThroughTalvenia.MisID, paymentReceivedThroughTalvenia.Reference, paymentReceivedThroughTalvenia.TransactionAmount, paymentReceivedThroughTalvenia.TransactionDate);
        }

        /// <summary>
        /// Reads the dinner money statements of the given members over the last timePeriod days,
        /// batchSize members per read.
        /// </summary>
        public DinnerMoneyData GetDinnerMoneyData(IList<Member> members, int timePeriod, int batchSize)
        {
            var data = new DinnerMoneyData
            {
                SymetroDinnerMoneyScAccountPayments = new List<PaymentsReceivedThroughTalvenia>(),
                SymetroDinnerMoneyMealPurchaseHistory = new List<MealPurchaseRegisterHistory>(),
                SymetroDinnerMoneySymetroTransactions = new List<AccountPaymentsInTheDinnerMoneyTransactionsList>(),
                SymetroDinnerMoneyLatestBalances = new List<LatestBalances>()
            };
            // For example, timePeriod 30 reads from midnight 30 days before today.
            var from = DateTime.Today.AddDays(-timePeriod);
            // batchSize must be positive. With 0, i would never advance.
            for (var i = 0; i < members.Count; i += batchSize)
            {
                var batch = members.Skip(i).Take(batchSize).ToList();
                // Each batch makes two calls, one for students and one for everyone else, even
                // when a list is empty. A MisID that isn't an integer throws, which ends the whole
                // read.
                var statements = SymetroGateway.DataInterface.GetDinnerMoneyStatementStudents(batch.Where(m => m.Role == Roles.Student).Select(m => int.Parse(m.MisID)).ToList(), from).ToXDocument().Descendants("Statement")
                    .Concat(SymetroGateway.DataInterface.GetDinnerMoneyStatementStaff(batch.Where(m => m.Role != Roles.Student).Select(m => int.Parse(m.MisID)).ToList(), from).ToXDocument().Descendants("Statement"));
                foreach (var statement in statements)
                {
                    var misId = statement.ToNonNullString("PersonID");
                    foreach (var t in statement.Descendants("Transaction"))
                    {
                        var reference = t.ToNonNullString("Reference").ToLong();
                        var amount = ToDecimal(t, "Amount");
                        var date = t.ToDateTime("Date");
                        // A meal keeps only its reference. Payments of type "Talvenia" are read
                        // back from SYMETRO, so they are marked as written. Every other type is
                        // kept with its balance and description.
                        switch (t.ToNonNullString("Type"))
                        {
                            case "Meal":
                                data.SymetroDinnerMoneyMealPurchaseHistory.Add(new MealPurchaseRegisterHistory { MisID = misId, Reference = reference });
                                break;
                            case "Talvenia":
                                data.SymetroDinnerMoneyScAccountPayments.Add(new PaymentsReceivedThroughTalvenia { MisID = misId, Reference = reference, TransactionAmount = amount, TransactionDate = date, WriteSuccess = true });
                                break;
                            default:
                                data.SymetroDinnerMoneySymetroTransactions.Add(new AccountPaymentsInTheDinnerMoneyTransactionsList { MisID = misId, Reference = reference, TransactionAmount = amount, TransactionDate = date, Balance = ToDecimal(t, "Balance"), TransactionDescription = t.ToNonNullString("Description") });
                                break;
                        }
                    }

                    // One balance per statement, so a person with two statements gets two entries.
                    data.SymetroDinnerMoneyLatestBalances.Add(new LatestBalances { MisID = misId, Balance = ToDecimal(statement, "Balance") });
                }
            }

            return data;
        }

        private static decimal ToDecimal(XElement item, string valueToPick)
        {
            decimal value;
            // Invariant culture with Number style: "1,234.50" gives 1234.50. A missing or
            // unreadable value gives 0, not an error.
            return decimal.TryParse(item.ToNonNullString(valueToPick), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>
        /// Preadmissions are read first when wanted, so the contact cache merges their e-mails,
        /// phones and contact links in.
        /// </summary>
        private void LoadContactData(bool fetchPreAdmissionStudents, bool excludePreviouslyAdmittedAdmissionGroups)
        {
            // Preadmissions are read once per cache. The query's result is discarded; it runs for
            // what it adds to the cache.
            if (fetchPreAdmissionStudents && SymetroDataCache.Current.XPreadmissions == null)
            {
                new GetMembersQuery(MemberTypes.PreAdmissionStudents, excludePreviouslyAdmittedAdmissionGroups).Execute();
            }

            SymetroDataCache.Current.GetXmlDataForContactImport();
        }
    }
}
