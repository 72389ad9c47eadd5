using System;
using System.Collections.Generic;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Importer.DataAccess
{
    /// <summary>
    /// Client-side view of the sync gateway; implementations must be opened with Open before any
    /// other call and released with Close afterwards.
    /// </summary>
    public interface ITalveniaDataAccess
    {
        /// <summary>
        /// Opens a connection to web-service, authenticates the school using the credentials provided.
        /// </summary>
        /// <param name="isLocal"> if true, then omit "https" </param>
        /// <param name="disableKeepAlive"> if true, then set KeepAlive property false/ </param>
        void Open(Credentials credentials, string syncGatewayAddress, bool isLocal, bool disableKeepAlive);

        /// <summary>
        /// Locks the import in ScHub so that no other datasets from this school are picked up to import concurrently, 
        /// and returns the the settings for the import 
        /// </summary>
        ImportSettings LockForImportAndGetSettings();

        /// <summary>
        /// Gets the dataset to synchronise, ie. which Isams database we're importing.
        /// </summary>
        DatasetToSync GetDatasetToSync();

        /// <summary>
        /// States whether the server wants the importer to run in a single-threaded manner, 
        /// ie. if the server doesn't have spare resources.
        /// </summary>
        bool ShouldRunSingleThreaded();

        /// <summary>
        /// Uploads all the information in the importer's Log file
        /// Version = the version of the talvenia Importer being uploaded.
        /// threadException = the exception passed to the importer when it ended on a fatal error.
        /// </summary>
        void SendScLogToSupport(string version, Exception threadException = null);

        /// <summary>
        /// Turns the server-side debug output for this school's import on or off; it stays as set
        /// until called again.
        /// </summary>
        void SetImportDebugMode(bool enable);
        /// <summary>
        /// Asks the server whether the OLR feature is on for this school; the importer only reads
        /// this flag, it never sets it.
        /// </summary>
        bool IsOlrEnabled();

        /// <summary>
        /// Notifies ScHub that the import is complete, and unlocks the school synchronisation, allowing other 
        /// datasets to import data.
        /// </summary>
        /// <param name="errorsAndWarnings">
        /// The content of the importer's log with only ERROR and WARN log entries, if there were any.
        /// Pass null if there were no errors or warnings.
        /// </param>
        void UnlockForImport(bool success, int nonFatalErrors, string errorsAndWarnings = null);

        /// <summary>
        /// Release the active connection.
        /// </summary>
        void Close();

        /// <summary>
        /// Get Unexplained Absences from the last 2 weeks.
        /// </summary>
        List<TalveniaDataObject> GetUnexplainedAbsences();
        /// <summary>
        /// Each getter returns the records the service currently holds for that area, which the
        /// importer compares with the MIS data to build sync actions.
        /// </summary>
        List<TalveniaDataObject> GetAttendanceSummaries();
        TalveniaDataObject GetAcademicYear();
        List<TalveniaDataObject> GetAchievements();
        /// <summary>
        /// Fetches all of the achievement types in the iSAMS database that are flagged as Display In Talvenia.
        /// These are the only achievement types that we should import.
        /// </summary>
        List<AchievementTypeToSync> GetAchievementTypesToSync();

        /// <summary>
        /// Returns the behaviour incidents held by the service; only the types from
        /// GetBehaviourTypesToSync are meant to be imported.
        /// </summary>
        List<TalveniaDataObject> GetBehaviours();

        /// <summary>
        /// Fetches all of the types of behaviour logging that we are required to import.
        /// </summary>
        List<BehaviourTypeToSync> GetBehaviourTypesToSync();

        /// <summary>
        /// Group memberships link members to groups, so both sides should be fetched from the same
        /// import run to be compared consistently.
        /// </summary>
        List<TalveniaDataObject> GetGroupMemberships();
        List<TalveniaDataObject> GetGroups();
        List<TalveniaDataObject> GetMedicalConditions();
        List<TalveniaDataObject> GetMembers();
        List<TalveniaDataObject> GetContactDetails();
        List<TalveniaDataObject> GetMemberContacts();
        List<TalveniaDataObject> GetPostalAddresses();
        /// <summary>
        /// Links postal addresses to people; compare it alongside GetPostalAddresses, since one
        /// holds the addresses and the other who they belong to.
        /// </summary>
        List<TalveniaDataObject> GetPostalAddressPersonRelationships();

        #region Timetables

        /// <summary>
        /// Subjects, rooms and periods are the lookup data that timetable classes and their links
        /// below refer to.
        /// </summary>
        List<TalveniaDataObject> GetTimetableSubjects();
        List<TalveniaDataObject> GetTimetableRooms();
        List<TalveniaDataObject> GetTimetablePeriods();

        /// <summary>
        /// A class's students, supervisors and rooms are separate link lists keyed on the class.
        /// </summary>
        List<TalveniaDataObject> GetTimetableClasses();
        List<TalveniaDataObject> GetTimetableClassStudents();
        List<TalveniaDataObject> GetTimetableClassSupervisors();
        List<TalveniaDataObject> GetTimetableClassRooms();

        /// <summary>
        /// Marksheets are fetched here only when assessments are fully imported; otherwise
        /// GetMarksheetsToUpdate supplies the summaries.
        /// </summary>
        List<TalveniaDataObject> GetAssessmentMarksheets();

        /// <summary>
        /// If we are not importing assessments on import, then we can get the summary of the marksheets to update here.
        /// </summary>
        List<MarksheetSummaryToUpdate> GetMarksheetsToUpdate();

        /// <summary>
        /// Informs the web service what the summaries of the marksheets have been updated to, to avoid the risk of us
        /// importing these marksheets when we don't need to.
        /// Doesn't need to be done if we are completely updating assessment marksheets on import.
        /// </summary>
        void UpdateMarksheetSummaries(bool importMarksheets, List<MarksheetSummaryToUpdate> marksheets);

        #endregion

        /// <summary>
        /// Sends the computed insert, update and delete actions, tagged with the import id of the
        /// dataset being synchronised.
        /// </summary>
        void UploadSyncActions(List<SyncAction> syncActions, long databaseImportId);
        List<TalveniaDataObject> GetDinnerMoneyPaymentsReceived();
        List<TalveniaDataObject> GetMealPurchaseRegisterHistory();
        List<TalveniaDataObject> GetAccountPaymentsInTheDinnerMoneyTransactionsList();
        /// <summary>
        /// Free school meal memberships; the transitional protection status is sent separately
        /// through UpdateFSMTransitionalProtectionStatuses.
        /// </summary>
        List<TalveniaDataObject> GetFreeSchoolMealMemberships();

        /// <summary>
        /// Gets a list of people who have opted out of sharing data in iSAMS via the iSAMS Opt-Out screen.
        /// </summary>
        List<OptedOutMember> GetOptedOutMembers();

        /// <summary>
        /// Uploads the statistics on each database that we have imported into.
        /// </summary>
        void UploadImportStatistics(List<ImportStatistics> importStatistics);

        /// <summary>
        /// Synchronise caught read failures
        /// </summary>
        /// <param name="dataReadFailures">A list of caught read failures containing details of the table where the failure has occurred</param>
        /// <param name="importDatasetId">ImportDatasetId from the DatasetToSync where the failure occurred</param>
        void WriteSyncDataFailures(List<DataReadFailure> dataReadFailures, long importDatasetId);

        /// <summary>
        /// Synchronise Free School Meals Transitional Protection statuses.
        /// useFSMTPFromMIS we must sometimes upload the FSMTP value from the MIS
        /// useFSMTPFromMIS to Atom and allow Atom to calculate from the FSM Eligibility Code.
        /// </summary>
        void UpdateFSMTransitionalProtectionStatuses(List<Member> members);

        /// <summary>
        /// Retrieve important licence info including those types of data we're allowed to sync.
        /// </summary>
        Licence GetLicence();

        /// <summary>
        /// When true, the transitional protection value must come from the MIS rather than being
        /// calculated by the service.
        /// </summary>
        bool DoesSchoolNeedFSMTPFromMIS();
    }
}
