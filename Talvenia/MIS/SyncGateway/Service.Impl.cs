using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Talvenia;
using Talvenia.MIS;

namespace Talvenia.MIS.SyncGateway
{
    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class SyncGatewayClient : ClientBase<ISyncGateway>, ISyncGateway
    {
        /// <summary>
        /// Creates a client using the default endpoint configuration
        /// </summary>
        public SyncGatewayClient()
        {
        }

        /// <summary>
        /// Creates a client using the named endpoint configuration
        /// </summary>
        public SyncGatewayClient(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Creates a client using the named endpoint configuration and remote address
        /// </summary>
        public SyncGatewayClient(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Creates a client using the named endpoint configuration and remote address
        /// </summary>
        public SyncGatewayClient(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Creates a client using the given binding and remote address
        /// </summary>
        public SyncGatewayClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public bool SchoolShouldRunImportInSingleThread(Credentials credentials)
        {
            return Channel.SchoolShouldRunImportInSingleThread(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public Licence GetLicence(Credentials credentials)
        {
            return Channel.GetLicence(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public void UpdateFSMTransitionalProtectionStatuses(Credentials credentials, Dictionary<long, bool> members)
        {
            Channel.UpdateFSMTransitionalProtectionStatuses(credentials, members);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public bool DoesSchoolNeedFSMTPFromMIS(Credentials credentials)
        {
            return Channel.DoesSchoolNeedFSMTPFromMIS(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public ImportSettings LockImportAndGetSettings(Credentials credentials)
        {
            return Channel.LockImportAndGetSettings(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<DatasetToSync> GetDatasetsToSync(Credentials credentials)
        {
            return Channel.GetDatasetsToSync(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public void UnlockImportAndMarkAsComplete(Credentials credentials, string errorsAndWarnings, string hash, bool isSuccessful, int nonFatalErrors)
        {
            Channel.UnlockImportAndMarkAsComplete(credentials, errorsAndWarnings, hash, isSuccessful, nonFatalErrors);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public void Process(Credentials credentials, List<SyncAction> actions, long datasetImportId)
        {
            Channel.Process(credentials, actions, datasetImportId);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public object DummyMethod(object u, PrimeStrategy ps)
        {
            return Channel.DummyMethod(u, ps);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetGroups(Credentials credentials)
        {
            return Channel.GetGroups(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetMembers(Credentials credentials)
        {
            return Channel.GetMembers(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetContactDetails(Credentials credentials)
        {
            return Channel.GetContactDetails(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetGroupMemberships(Credentials credentials)
        {
            return Channel.GetGroupMemberships(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetMemberContactDetailsLinks(Credentials credentials)
        {
            return Channel.GetMemberContactDetailsLinks(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetDinnerMoneyPaymentsReceived(Credentials credentials)
        {
            return Channel.GetDinnerMoneyPaymentsReceived(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetAccountPaymentsInTheDinnerMoneyTransactionsList(Credentials credentials)
        {
            return Channel.GetAccountPaymentsInTheDinnerMoneyTransactionsList(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetMealPurchaseRegisterHistory(Credentials credentials)
        {
            return Channel.GetMealPurchaseRegisterHistory(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetBehaviourIncidents(Credentials credentials)
        {
            return Channel.GetBehaviourIncidents(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetAchievements(Credentials credentials)
        {
            return Channel.GetAchievements(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetPostalAddresses(Credentials credentials)
        {
            return Channel.GetPostalAddresses(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetPostalAddressPersonRelationships(Credentials credentials)
        {
            return Channel.GetPostalAddressPersonRelationships(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetMedicalConditions(Credentials credentials)
        {
            return Channel.GetMedicalConditions(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetMedicalConditionMemberRelationships(Credentials credentials)
        {
            return Channel.GetMedicalConditionMemberRelationships(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetTimetableSubjects(Credentials credentials)
        {
            return Channel.GetTimetableSubjects(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetTimetableRooms(Credentials credentials)
        {
            return Channel.GetTimetableRooms(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetTimetablePeriods(Credentials credentials)
        {
            return Channel.GetTimetablePeriods(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetTimetableClasses(Credentials credentials)
        {
            return Channel.GetTimetableClasses(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetTimetableClassStudents(Credentials credentials)
        {
            return Channel.GetTimetableClassStudents(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetTimetableClassSupervisors(Credentials credentials)
        {
            return Channel.GetTimetableClassSupervisors(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetTimetableClassRooms(Credentials credentials)
        {
            return Channel.GetTimetableClassRooms(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetUnexplainedAbsences(Credentials credentials)
        {
            return Channel.GetUnexplainedAbsences(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetAttendanceSummaries(Credentials credentials)
        {
            return Channel.GetAttendanceSummaries(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public TalveniaDataObject GetAcademicYear(Credentials credentials)
        {
            return Channel.GetAcademicYear(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public void WriteSyncDataFailures(Credentials credentials, List<DataReadFailure> failures, long importId)
        {
            Channel.WriteSyncDataFailures(credentials, failures, importId);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public bool CheckWhetherToRunDataSampler(Credentials credentials)
        {
            return Channel.CheckWhetherToRunDataSampler(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public void UploadDataSamplerResult(Credentials credentials, List<Sample> samples)
        {
            Channel.UploadDataSamplerResult(credentials, samples);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<BehaviourTypeToSync> GetBehaviourTypesToSync(Credentials credentials)
        {
            return Channel.GetBehaviourTypesToSync(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<AchievementTypeToSync> GetAchievementTypesToSync(Credentials credentials)
        {
            return Channel.GetAchievementTypesToSync(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<MarksheetSummaryToUpdate> GetMarksheetsToUpdate(Credentials credentials)
        {
            return Channel.GetMarksheetsToUpdate(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetAssessmentMarksheets(Credentials credentials)
        {
            return Channel.GetAssessmentMarksheets(credentials);
        }
        
        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<TalveniaDataObject> GetFreeSchoolMealMemberships(Credentials credentials)
        {
            return Channel.GetFreeSchoolMealMemberships(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public void UpdateMarksheetSummaries(Credentials credentials, bool updateOnImport, List<MarksheetSummaryToUpdate> marksheetSummaries)
        {
            Channel.UpdateMarksheetSummaries(credentials, updateOnImport, marksheetSummaries);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public void NotifyOfImportError(Credentials credentials, ImportFailureLogFile logFile)
        {
            Channel.NotifyOfImportError(credentials, logFile);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public void SetImportDebugOutput(Credentials credentials, bool enabled)
        {
            Channel.SetImportDebugOutput(credentials, enabled);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public bool IsOlrEnabled(Credentials credentials)
        {
            return Channel.IsOlrEnabled(credentials);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public void UploadImportStatistics(Credentials credentials, List<ImportStatistics> importStatistics)
        {
            Channel.UploadImportStatistics(credentials, importStatistics);
        }

        /// <summary>
        /// Calls the corresponding ISyncGateway method
        /// </summary>
        public List<OptedOutMember> GetOptedOutmembers(Credentials credentials)
        {
            return Channel.GetOptedOutmembers(credentials);
        }
    }
}
