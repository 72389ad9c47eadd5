using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Talvenia.MIS.SyncGateway
{
    [ServiceContract(ConfigurationName = "SyncGateway.ISyncGateway")]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public interface ISyncGateway
    {
        [OperationContract(Action = "http://tempuri.org/ISyncGateway/SchoolShouldRunImportInSingleThread", ReplyAction = "http://tempuri.org/ISyncGateway/SchoolShouldRunImportInSingleThreadResponse")]
        bool SchoolShouldRunImportInSingleThread(Credentials credentials);
        [OperationContract(Action = "http://tempuri.org/ISyncGateway/GetLicence", ReplyAction = "http://tempuri.org/ISyncGateway/GetLicenceResponse")]
        Licence GetLicence(Credentials credentials);
        [OperationContract(Action = "http://tempuri.org/ISyncGateway/UpdateFSMTransitionalProtectionStatuses", ReplyAction = "http://tempuri.org/ISyncGateway/UpdateFSMTransitionalProtectionStatusesResponse")]
        void UpdateFSMTransitionalProtectionStatuses(Credentials credentials, Dictionary<long,bool> members);
        [OperationContract(Action = "http://tempuri.org/ISyncGateway/DoesSchoolNeedFSMTPFromMIS", ReplyAction = "http://tempuri.org/ISyncGateway/DoesSchoolNeedFSMTPFromMISResponse")]
        bool DoesSchoolNeedFSMTPFromMIS(Credentials credentials);
        [OperationContract(Action = "http://tempuri.org/ISyncGateway/LockImportAndGetSettings", ReplyAction = "http://tempuri.org/ISyncGateway/LockImportAndGetSettingsResponse")]
        ImportSettings LockImportAndGetSettings(Credentials credentials);
        [OperationContract(Action = "http://tempuri.org/ISyncGateway/GetDatasetsToSync", ReplyAction = "http://tempuri.org/ISyncGateway/GetDatasetsToSyncResponse")]
        List<DatasetToSync> GetDatasetsToSync(Credentials credentials);
        [OperationContract(Action = "http://tempuri.org/ISyncGateway/UnlockImportAndMarkAsComplete", ReplyAction = "http://tempuri.org/ISyncGateway/UnlockImportAndMarkAsCompleteResponse")]
        void UnlockImportAndMarkAsComplete(Credentials credentials, string errorsAndWarnings, string hash, bool isSuccessful, int nonFatalErrors);
        [OperationContract(Action = "http://tempuri.org/ISyncGateway/Process", ReplyAction = "http://tempuri.org/ISyncGateway/ProcessResponse")]
        void Process(Credentials credentials, List<SyncAction> actions, long datasetImportId);
        [ServiceKnownType(typeof(AttendanceSummary))]
        [ServiceKnownType(typeof(MealPurchaseRegisterHistory))]
        [ServiceKnownType(typeof(AccountPaymentsInTheDinnerMoneyTransactionsList))]
        [OperationContract(Action = "http://tempuri.org/ISyncGateway/DummyMethod", ReplyAction = "http://tempuri.org/ISyncGateway/DummyMethodResponse")]
        [ServiceKnownType(typeof(TimetableSubject))]
        [ServiceKnownType(typeof(TimetableRoom))]
        [ServiceKnownType(typeof(TimetablePeriod))]
        [ServiceKnownType(typeof(TimetableClassStudent))]
        [ServiceKnownType(typeof(TimetableClassSupervisor))]
        [ServiceKnownType(typeof(TimetableClassRoom))]
        [ServiceKnownType(typeof(TimetableClass))]
        [ServiceKnownType(typeof(TalveniaDataObject))]
        [ServiceKnownType(typeof(TalveniaEntity))]
        [ServiceKnownType(typeof(TalveniaEntityLink))]
        [ServiceKnownType(typeof(TalveniaDinnerMoneyEntity))]
        [ServiceKnownType(typeof(TalveniaDataAboutAMember))]
        [ServiceKnownType(typeof(TalveniaDataAboutTimetableClass))]
        [ServiceKnownType(typeof(System.Collections.Generic.List<TalveniaDataObject>))]
		[ServiceKnownType(typeof(System.Collections.Generic.Dictionary<long,bool>))]
        [ServiceKnownType(typeof(Sample))]
		[ServiceKnownType(typeof(MisDataAreaEnum))]
		[ServiceKnownType(typeof(System.Collections.Generic.List<Sample>))]
		[ServiceKnownType(typeof(UnexplainedAbsenceSession))]
        [ServiceKnownType(typeof(Credentials))]
        [ServiceKnownType(typeof(ImportSettings))]
        [ServiceKnownType(typeof(PrimeStrategy))]
        [ServiceKnownType(typeof(System.Collections.Generic.List<DatasetToSync>))]
        [ServiceKnownType(typeof(DatasetToSync))]
        [ServiceKnownType(typeof(System.Collections.Generic.List<SyncAction>))]
        [ServiceKnownType(typeof(SyncAction))]
        [ServiceKnownType(typeof(Group))]
        [ServiceKnownType(typeof(ContactDetail))]
        [ServiceKnownType(typeof(Member))]
        [ServiceKnownType(typeof(Roles))]
        [ServiceKnownType(typeof(PostalAddress))]
        [ServiceKnownType(typeof(MedicalCondition))]
        [ServiceKnownType(typeof(AcademicYear))]
        [ServiceKnownType(typeof(MemberContactDetail))]
        [ServiceKnownType(typeof(GroupMembership))]
        [ServiceKnownType(typeof(PaymentsReceivedThroughTalvenia))]
        [ServiceKnownType(typeof(ImportStatistics))]
        [ServiceKnownType(typeof(LatestBalances))]
        [ServiceKnownType(typeof(BehaviourIncident))]
        [ServiceKnownType(typeof(Achievement))]
        [ServiceKnownType(typeof(PostalAddressPersonDetail))]
        [ServiceKnownType(typeof(MedicalConditionPersonDetail))]
        [ServiceKnownType(typeof(FreeSchoolMealMembership))]
        [ServiceKnownType(typeof(DataReadFailure))]
        [ServiceKnownType(typeof(SyncActionType))]
        [ServiceKnownType(typeof(System.Collections.Generic.List<DataReadFailure>))]
        [ServiceKnownType(typeof(System.Collections.Generic.List<BehaviourTypeToSync>))]
        [ServiceKnownType(typeof(BehaviourTypeToSync))]
        [ServiceKnownType(typeof(System.Collections.Generic.List<AchievementTypeToSync>))]
        [ServiceKnownType(typeof(AchievementTypeToSync))]
        [ServiceKnownType(typeof(System.Collections.Generic.List<MarksheetSummaryToUpdate>))]
        [ServiceKnownType(typeof(MarksheetSummaryToUpdate))]
        [ServiceKnownType(typeof(ImportFailureLogFile))]
        [ServiceKnownType(typeof(System.Collections.Generic.List<ImportStatistics>))]
        [ServiceKnownType(typeof(System.Collections.Generic.List<OptedOutMember>))]
        [ServiceKnownType(typeof(OptedOutMember))]
        [ServiceKnownType(typeof(Licence))]
        [ServiceKnownType(typeof(MarksheetDetail))]
        object DummyMethod(object u, PrimeStrategy ps);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetGroups", ReplyAction="http://tempuri.org/ISyncGateway/GetGroupsResponse")]
        List<TalveniaDataObject> GetGroups(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetMembers", ReplyAction="http://tempuri.org/ISyncGateway/GetMembersResponse")]
        List<TalveniaDataObject> GetMembers(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetContactDetails", ReplyAction="http://tempuri.org/ISyncGateway/GetContactDetailsResponse")]
        List<TalveniaDataObject> GetContactDetails(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetGroupMemberships", ReplyAction="http://tempuri.org/ISyncGateway/GetGroupMembershipsResponse")]
        List<TalveniaDataObject> GetGroupMemberships(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetMemberContactDetailsLinks", ReplyAction="http://tempuri.org/ISyncGateway/GetMemberContactDetailsLinksResponse")]
        List<TalveniaDataObject> GetMemberContactDetailsLinks(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetDinnerMoneyPaymentsReceived", ReplyAction="http://tempuri.org/ISyncGateway/GetDinnerMoneyPaymentsReceivedResponse")]
        List<TalveniaDataObject> GetDinnerMoneyPaymentsReceived(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetAccountPaymentsInTheDinnerMoneyTransactionsList", ReplyAction="http://tempuri.org/ISyncGateway/GetAccountPaymentsInTheDinnerMoneyTransactionsListResponse")]
        List<TalveniaDataObject> GetAccountPaymentsInTheDinnerMoneyTransactionsList(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetMealPurchaseRegisterHistory", ReplyAction="http://tempuri.org/ISyncGateway/GetMealPurchaseRegisterHistoryResponse")]
        List<TalveniaDataObject> GetMealPurchaseRegisterHistory(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetBehaviourIncidents", ReplyAction="http://tempuri.org/ISyncGateway/GetBehaviourIncidentsResponse")]
        List<TalveniaDataObject> GetBehaviourIncidents(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetAchievements", ReplyAction="http://tempuri.org/ISyncGateway/GetAchievementsResponse")]
        List<TalveniaDataObject> GetAchievements(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetPostalAddresses", ReplyAction="http://tempuri.org/ISyncGateway/GetPostalAddressesResponse")]
        List<TalveniaDataObject> GetPostalAddresses(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetPostalAddressPersonRelationships", ReplyAction="http://tempuri.org/ISyncGateway/GetPostalAddressPersonRelationshipsResponse")]
        List<TalveniaDataObject> GetPostalAddressPersonRelationships(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetMedicalConditions", ReplyAction="http://tempuri.org/ISyncGateway/GetMedicalConditionsResponse")]
        List<TalveniaDataObject> GetMedicalConditions(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetMedicalConditionMemberRelationships", ReplyAction="http://tempuri.org/ISyncGateway/GetMedicalConditionMemberRelationshipsResponse")]
        List<TalveniaDataObject> GetMedicalConditionMemberRelationships(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetTimetableSubjects", ReplyAction="http://tempuri.org/ISyncGateway/GetTimetableSubjectsResponse")]
        List<TalveniaDataObject> GetTimetableSubjects(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetTimetableRooms", ReplyAction="http://tempuri.org/ISyncGateway/GetTimetableRoomsResponse")]
        List<TalveniaDataObject> GetTimetableRooms(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetTimetablePeriods", ReplyAction="http://tempuri.org/ISyncGateway/GetTimetablePeriodsResponse")]
        List<TalveniaDataObject> GetTimetablePeriods(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetTimetableClasses", ReplyAction="http://tempuri.org/ISyncGateway/GetTimetableClassesResponse")]
        List<TalveniaDataObject> GetTimetableClasses(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetTimetableClassStudents", ReplyAction="http://tempuri.org/ISyncGateway/GetTimetableClassStudentsResponse")]
        List<TalveniaDataObject> GetTimetableClassStudents(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetTimetableClassSupervisors", ReplyAction="http://tempuri.org/ISyncGateway/GetTimetableClassSupervisorsResponse")]
        List<TalveniaDataObject> GetTimetableClassSupervisors(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetTimetableClassRooms", ReplyAction="http://tempuri.org/ISyncGateway/GetTimetableClassRoomsResponse")]
        List<TalveniaDataObject> GetTimetableClassRooms(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetUnexplainedAbsences", ReplyAction="http://tempuri.org/ISyncGateway/GetUnexplainedAbsencesResponse")]
        List<TalveniaDataObject> GetUnexplainedAbsences(SyncGateway.Credentials credentials);
        [OperationContract(Action = "http://tempuri.org/ISyncGateway/GetAttendanceSummaries", ReplyAction = "http://tempuri.org/ISyncGateway/GetAttendanceSummariesResponse")]
        List<TalveniaDataObject> GetAttendanceSummaries(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetAcademicYear", ReplyAction="http://tempuri.org/ISyncGateway/GetAcademicYearResponse")]
        TalveniaDataObject GetAcademicYear(SyncGateway.Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/WriteSyncDataFailures", ReplyAction="http://tempuri.org/ISyncGateway/WriteSyncDataFailuresResponse")]
        void WriteSyncDataFailures(Credentials credentials, List<DataReadFailure> failures, long importId);
	    [OperationContract(Action = "http://tempuri.org/ISyncGateway/CheckWhetherToRunDataSampler", ReplyAction = "http://tempuri.org/ISyncGateway/CheckWhetherToRunDataSamplerResponse")]
	    bool CheckWhetherToRunDataSampler(Credentials credentials);
	    [OperationContract(Action = "http://tempuri.org/ISyncGateway/UploadDataSamplerResult", ReplyAction = "http://tempuri.org/ISyncGateway/UploadDataSamplerResultResponse")]
	    void UploadDataSamplerResult(Credentials credentials, List<Sample> samples);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetBehaviourTypesToSync", ReplyAction="http://tempuri.org/ISyncGateway/GetBehaviourTypesToSyncResponse")]
        List<BehaviourTypeToSync> GetBehaviourTypesToSync(Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetAchievementTypesToSync", ReplyAction="http://tempuri.org/ISyncGateway/GetAchievementTypesToSyncResponse")]
        List<AchievementTypeToSync> GetAchievementTypesToSync(Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetMarksheetsToUpdate", ReplyAction="http://tempuri.org/ISyncGateway/GetMarksheetsToUpdateResponse")]
        List<MarksheetSummaryToUpdate> GetMarksheetsToUpdate(Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetAssessmentMarksheets", ReplyAction="http://tempuri.org/ISyncGateway/GetAssessmentMarksheetsResponse")]
        List<TalveniaDataObject> GetAssessmentMarksheets(Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetFreeSchoolMealMemberships", ReplyAction="http://tempuri.org/ISyncGateway/GetFreeSchoolMealMembershipsResponse")]
        List<TalveniaDataObject> GetFreeSchoolMealMemberships(Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/UpdateMarksheetSummaries", ReplyAction="http://tempuri.org/ISyncGateway/UpdateMarksheetSummariesResponse")]
        void UpdateMarksheetSummaries(Credentials credentials, bool updateOnImport, List<MarksheetSummaryToUpdate> marksheetSummaries);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/NotifyOfImportError", ReplyAction="http://tempuri.org/ISyncGateway/NotifyOfImportErrorResponse")]
        void NotifyOfImportError(Credentials credentials, ImportFailureLogFile logFile);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/SetImportDebugOutput", ReplyAction="http://tempuri.org/ISyncGateway/SetImportDebugOutputResponse")]
        void SetImportDebugOutput(Credentials credentials, bool enabled);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/IsOlrEnabled", ReplyAction="http://tempuri.org/ISyncGateway/IsOlrEnabledResponse")]
        bool IsOlrEnabled(Credentials credentials);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/UploadImportStatistics", ReplyAction="http://tempuri.org/ISyncGateway/UploadImportStatisticsResponse")]
        void UploadImportStatistics(Credentials credentials, List<ImportStatistics> importStatistics);
        [OperationContract(Action="http://tempuri.org/ISyncGateway/GetOptedOutmembers", ReplyAction="http://tempuri.org/ISyncGateway/GetOptedOutmembersResponse")]
        List<OptedOutMember> GetOptedOutmembers(Credentials credentials);
    }

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "MisDataAreaEnum", Namespace = "http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.DataSampler")]
    public enum MisDataAreaEnum
    {
		[EnumMember]
        ContactsMembersGroups = 1,

		[EnumMember]
        Attendance = 2,

		[EnumMember]
        Assessment = 3,

		[EnumMember]
        Behaviour = 4,

		[EnumMember]
        DinnerMoney = 5,

		[EnumMember]
        ProfileReports = 6,

		[EnumMember]
        Detentions = 7,

		[EnumMember]
        CurriculumTimetables = 8,

		[EnumMember]
        ExamTimetables = 9,

		[EnumMember]
        Achievement = 10,

		[EnumMember]
        AmReports = 11
    }

    [DataContract(Name = "PrimeStrategy", Namespace = "http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public enum PrimeStrategy
    {
		[EnumMember]
        Strategy1 = 1,

		[EnumMember]
        Strategy2,

		[EnumMember]
        Strategy3,

		[EnumMember]
        Strategy4,

		[EnumMember]
        Strategy5
    }

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "Roles", Namespace = "http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public enum Roles
    {
		[EnumMember]
        Student = 1,

		[EnumMember]
        Teacher,

		[EnumMember]
        SupportStaff,

		[EnumMember]
        Governor,

		[EnumMember]
        SchoolBoardMember,

		[EnumMember]
        Other
    }

    [DataContract(Name = "SyncActionType", Namespace = "http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public enum SyncActionType
    {
		[EnumMember]
        Insert = 1,

		[EnumMember]
        Update = 2,

		[EnumMember]
        Delete = 4
    }
}
