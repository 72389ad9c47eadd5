namespace Talvenia.MIS.Importer.DataAccess
{
    using System;
    using System.Collections.Generic;
    using Talvenia.MIS.Entities;
    using Talvenia.MIS.SyncGateway;

    /// <summary>
    /// The MISDataAccess interface.
    /// </summary>
    public interface IMisDataAccess
    {
        /// <summary>
        /// Initializes the SYMETRO data-provider
        /// </summary>
        /// <returns> True if initialised correctly; false otherwise </returns>
        bool Initialize();

        /// <summary>
        /// Returns a collection of attendance summaries. Each will contain information to update the absence totals.
        /// </summary>
        /// <returns>List of AttendanceSummary</returns>
        IEnumerable<AttendanceSummary> GetAttendanceSummaries();

        /// <summary>
        /// Gets the list of unexplained absence sessions.
        /// </summary>
        /// <returns>List of UnexplainedAbsenceSession</returns>
        IEnumerable<UnexplainedAbsenceSession> GetUnexplainedAbsences();

        /// <summary>
        /// Gets the current academic year information.
        /// </summary>
        /// <returns>The academic year details from the MIS</returns>
        AcademicYear GetAcademicYear();

        /// <summary>
        /// Gets the achievements to sync in batches.
        /// </summary>
        /// <param name="achievementTypesToSync">
        /// The achievement group type.
        /// </param>
        /// <param name="achievementEarliestDateToSync">
        /// The achievement Earliest Date To Sync.
        /// </param>
        /// <param name="achievementsBatchReceived">Callback to call when achievements get retrieved</param>
        void GetAchievementsByBatch(List<AchievementTypeToSync> achievementTypesToSync, DateTime? achievementEarliestDateToSync, Action<List<SyncGateway.Achievement>> achievementsBatchReceived);

        /// <summary>
        /// Gets the behaviours to sync.
        /// </summary>
        /// <param name="behaviourTypes">Behaviours types to sync</param>
        /// <param name="earliestDateToSync">The earliest date to sync</param>
        /// <returns>An enumerable of behaviours</returns>
        IEnumerable<BehaviourIncident> GetBehaviours(List<BehaviourTypeToSync> behaviourTypes, DateTime? earliestDateToSync);

        /// <summary>
        /// Gets the marksheet details.
        /// </summary>
        /// <param name="marksheets">MarksheetSummaryToUpdates to get details for</param>
        /// <param name="assessmentMarksheetsEarliestDateToRead">The date to sync from</param>
        /// <returns>Acollection of marksheet details</returns>
        IEnumerable<MarksheetDetail> GetAssessmentMarksheets(IEnumerable<MarksheetSummaryToUpdate> marksheets, DateTime? assessmentMarksheetsEarliestDateToRead);

        /// <summary>
        /// Gets the group memberships to sync.
        /// </summary>
        /// <param name="importOnlyActiveGroups">Whether to only import active groups.</param>
        /// <returns>Collection of Group Memberships</returns>
        IEnumerable<GroupMembership> GetGroupMembershipsByBatch(bool importOnlyActiveGroups);

        /// <summary>
        /// Gets the Groups to sync .
        /// </summary>
        /// <param name="importOnlyActiveGroups">
        /// The import Only Active Groups.
        /// </param>
        /// <returns>Collection of the Groups</returns>
        IEnumerable<Group> GetGroups(bool importOnlyActiveGroups);

        /// <summary>
        /// Gets the MedicalConditions of the synced members from the MIS.
        /// </summary>
        /// <param name="selectedMemberIds">The selected member ids</param>
        /// <returns>A collection of medical condition data objects</returns>
        IEnumerable<TalveniaDataObject> GetMedicalConditions(IEnumerable<string> selectedMemberIds);

        /// <summary>
        /// Gets the members to sync.
        /// </summary>
        /// <returns>Collection of all students</returns>
        IEnumerable<Member> GetAllStudents();

        /// <summary>
        /// Gets the members to sync.
        /// </summary>
        /// <param name="membersToImport">The type of members to import</param>
        /// <param name="excludePreviouslyAdmittedAdmissionGroups">A flag to exclude previously admitted students on OLR admission groups</param>
        /// <returns>Collection of members</returns>
        IEnumerable<Member> GetMembers(MemberTypes membersToImport, bool? excludePreviouslyAdmittedAdmissionGroups);

        /// <summary>
        /// Gets the contacts to sync.
        /// </summary>
        /// <returns>A collection of contacts</returns>
        IEnumerable<Member> GetContacts();

        /// <summary>
        /// Gets the addresses to sync for all members.
        /// </summary>
        /// <returns>The MisAddress holding the addresses</returns>
        MisAddress GetAddresses();

        /// <summary>
        /// Gets collection of emails for all students and contacts.
        /// </summary>
        /// <param name="fetchPreAdmissionStudents">TRUE to fetch pre-admission students, otherwise only get ERS and FoL</param>
        /// <param name="excludePreviouslyAdmittedAdmissionGroups">A flag to exclude previously admitted students on OLR admission groups</param>
        /// <returns>The collection of emails</returns>
        IEnumerable<MemberEmail> GetEmails(bool fetchPreAdmissionStudents, bool excludePreviouslyAdmittedAdmissionGroups = false);

        /// <summary>
        /// Gets collection of phone numbers for students and contacts.
        /// </summary>
        /// <param name="fetchPreAdmissionStudents">TRUE to fetch pre-admission students, otherwise only get ERS and FoL</param>
        /// <param name="excludePreviouslyAdmittedAdmissionGroups">A flag to exclude previously admitted students on OLR admission groups</param>
        /// <returns>
        /// The collection of phone numbers
        /// </returns>
        IEnumerable<MemberPhone> GetPhoneNumbers(bool fetchPreAdmissionStudents, bool excludePreviouslyAdmittedAdmissionGroups = false);

        /// <summary>
        /// Get student contact details.
        /// </summary>
        /// <param name="fetchPreAdmissionStudents">TRUE to fetch pre-admission students, otherwise only get ERS and FoL</param>
        /// <param name="excludePreviouslyAdmittedAdmissionGroups">A flag to exclude previously admitted students on OLR admission groups</param>
        /// <returns>Collection of MemberContactDetails</returns>
        IEnumerable<MemberContactDetail> GetStudentContactDetails(bool fetchPreAdmissionStudents, bool excludePreviouslyAdmittedAdmissionGroups = false);

        /// <summary>
        /// Gets the timetable subjects to sync
        /// </summary>
        /// <returns>Collection of TimetableSubject</returns>
        IEnumerable<TimetableSubject> GetTimetableSubjects();

        /// <summary>
        /// Gets the timetable rooms to sync.
        /// </summary>
        /// <returns>Collection of TimetableRoom</returns>
        IEnumerable<TimetableRoom> GetTimetableRooms();

        /// <summary>
        /// Gets the timetable structure.
        /// </summary>
        /// <returns>
        /// The sync gateway TimetableStructure object.
        /// </returns>
        MisTimetableStructure GetTimetableStructure();

        /// <summary>
        /// Gets the free school meal memberships to sync
        /// </summary>
        /// <returns>Collection of free school meal memberships</returns>
        IEnumerable<FreeSchoolMealMembership> GetFreeSchoolMealMemberships();

        /// <summary>
        /// Write MIS dinner money data
        /// </summary>
        /// <param name="paymentReceivedThroughTalvenia">The dinner money payment to write to MIS</param>
        /// <returns>True if successful, False otherwise.</returns>
        bool WriteDinnerMoney(PaymentsReceivedThroughTalvenia paymentReceivedThroughTalvenia);

        /// <summary>
        /// GetDinnerMoneyData
        /// </summary>
        /// <param name="members">The list of members under OLR</param>
        /// <param name="timePeriod">Time period</param>
        /// <param name="batchSize">Batch size</param>
        /// <returns>DinnerMoneyData</returns>
        DinnerMoneyData GetDinnerMoneyData(IList<Member> members, int timePeriod, int batchSize);
    }
}
