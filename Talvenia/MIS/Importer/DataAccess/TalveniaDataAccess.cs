/*
 * Wraps a WCF client for the sync gateway service and passes the credentials captured at Open into
 * every remote call. Open must run before any other method, and after Close the client is null
 * until Open runs again. Most read methods run their remote call through RunStopWatch, which adds
 * the elapsed time to an import statistic keyed by an area type. UploadSyncActions splits sync
 * actions by entity type and sends each group, or chunks of 1000, through Process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml;
using Talvenia.MIS.Importer.Areas;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Importer.DataAccess
{
  public class TalveniaDataAccess : ITalveniaDataAccess
  {
    /// <summary>
    /// RunStopWatch skips recording when this is null, but SendScLogToSupport and
    /// SetImportDebugMode call it without a check.
    /// </summary>
    private readonly ILog log;
    /// <summary>
    /// Set only when Open builds a new client, so a second Open on a live client keeps the first
    /// credentials.
    /// </summary>
    private Credentials credentials;
    /// <summary>
    /// Non-null from Open until Close; Open's null check on it makes repeated Open calls do
    /// nothing.
    /// </summary>
    private SyncGatewayClient syncGateway;

    public TalveniaDataAccess(ILog log)
    {
      this.log = log;
    }

    public void Open(Credentials credentials, string syncGatewayAddress, bool isLocal, bool disableKeepAlive)
    {
      // A repeated Open on a live client ignores its new credentials, address and binding flags.
      if (syncGateway == null)
      {
        this.credentials = credentials;
        var syncGatewayBinding = this.GetSyncGatewayBinding(isLocal, disableKeepAlive);
        syncGateway = new SyncGatewayClient(syncGatewayBinding, new System.ServiceModel.EndpointAddress(syncGatewayAddress));

        foreach (var op in syncGateway.Endpoint.Contract.Operations)
        {
          var dataContractBehavior = op.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>();
          // Mono's WCF adds the serializer behaviour only when the channel opens, so it is added here.
          if (dataContractBehavior == null)
          {
            op.Behaviors.Add(dataContractBehavior = new System.ServiceModel.Description.DataContractSerializerOperationBehavior(op));
          }

          // Lifts the object-graph item limit so large lists of data objects can be serialized in
          // one message.
          dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
        }        

        this.syncGateway.Open();
      }
    }

    public void Close()
    {
      this.syncGateway.Close();
      // Clearing the field lets a later Open build a fresh client.
      this.syncGateway = null;
    }

    public Licence GetLicence()
    {
      Licence schoolLicence = this.syncGateway.GetLicence(this.credentials);

      return schoolLicence;
    }

    public bool DoesSchoolNeedFSMTPFromMIS()
    {
      return this.syncGateway.DoesSchoolNeedFSMTPFromMIS(this.credentials);
    }

    public ImportSettings LockForImportAndGetSettings()
    {
      return this.syncGateway.LockImportAndGetSettings(this.credentials);
    }

    public bool ShouldRunSingleThreaded()
    {
      return this.syncGateway.SchoolShouldRunImportInSingleThread(this.credentials);
    }

    public bool IsOlrEnabled()
    {
      return this.syncGateway.IsOlrEnabled(this.credentials);
    }

    public DatasetToSync GetDatasetToSync()
    {
      // Only the dataset with ID 1 is used; if the service returns none with that ID, the result
      // is null.
      return this.syncGateway.GetDatasetsToSync(this.credentials).FirstOrDefault(ds => ds.DataSetID == 1);
    }

    /// <summary>
    /// Uploads the log even after a successful import; with no exception, or one with an empty
    /// message, the error text reads "N/A Import Successful".
    /// </summary>
    public void SendScLogToSupport(string version, Exception threadException = null)
    {
      try
      {
        // The filename format puts spaces around the date dashes and an underscore between hour
        // and minute, after "sclog-" and the version.
        var file = new ImportFailureLogFile()
        {
          File = this.log.GetScLogFile(true),
          Filename = string.Format("sclog-{0} - {1}.log.gzip", version, DateTime.Now.ToString("yyyy - MM - dd HH_mm")),
          ErrorMessage = (threadException != null && !string.IsNullOrEmpty(threadException.Message)) ? threadException.Message : "N/A Import Successful",
          ErrorTime = System.DateTime.Now,
          DesktopVersion = version
        };

        this.syncGateway.NotifyOfImportError(this.credentials, file);
      }
      catch (Exception ex)
      {
        this.log.ScLogError("Failed to upload SC Log, Error", ex);
      }
    }

    public void SetImportDebugMode(bool enable)
    {
      try
      {
        this.syncGateway.SetImportDebugOutput(this.credentials, enable);
      }
      catch (Exception ex)
      {
        this.log.ScLogError(String.Format("Failed to set ImportDebugOutput to {0}", enable), ex);
      }
    }

    public void UnlockForImport(bool success, int nonFatalErrors, string errorsAndWarnings = null)
    {
      // errorsAndWarnings is passed through as given, including null.
      this.syncGateway.UnlockImportAndMarkAsComplete(this.credentials, errorsAndWarnings, String.Empty, success, nonFatalErrors);
    }

    public List<TalveniaDataObject> GetUnexplainedAbsences()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetUnexplainedAbsences(this.credentials);

      // Each read names an area type only to choose which statistic receives its elapsed time.
      return this.RunStopWatch(typeof(UnexplainedAbsences), query);
    }

    public List<TalveniaDataObject> GetAttendanceSummaries()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetAttendanceSummaries(this.credentials);

      return this.RunStopWatch(typeof(AttendanceSummaries), query);
    }

    public TalveniaDataObject GetAcademicYear()
    {
      Func<TalveniaDataObject> query = () => this.syncGateway.GetAcademicYear(this.credentials);

      return this.RunStopWatch(typeof(AcademicYears), query);
    }

    public List<TalveniaDataObject> GetGroups()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetGroups(this.credentials);

      return this.RunStopWatch(typeof(Groups), query);
    }

    public List<TalveniaDataObject> GetGroupMemberships()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetGroupMemberships(this.credentials);

      // Timed under Groups like GetGroups, so both calls add into one figure.
      return this.RunStopWatch(typeof(Groups), query);
    }

    public List<TalveniaDataObject> GetContactDetails()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetContactDetails(this.credentials);

      // Four reads (contact details, member links, postal addresses and their relationships) all
      // add into the MemberContacts figure.
      return this.RunStopWatch(typeof(MemberContacts), query);
    }

    public List<TalveniaDataObject> GetMembers()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetMembers(this.credentials);

      return this.RunStopWatch(typeof(Members), query);
    }

    public List<TalveniaDataObject> GetMemberContacts()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetMemberContactDetailsLinks(this.credentials);

      return this.RunStopWatch(typeof(MemberContacts), query);
    }

    public List<TalveniaDataObject> GetPostalAddresses()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetPostalAddresses(this.credentials);

      return this.RunStopWatch(typeof(MemberContacts), query);
    }

    public List<TalveniaDataObject> GetPostalAddressPersonRelationships()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetPostalAddressPersonRelationships(this.credentials);

      return this.RunStopWatch(typeof(MemberContacts), query);
    }

    public List<TalveniaDataObject> GetAchievements()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetAchievements(this.credentials);

      return this.RunStopWatch(typeof(Achievements), query);
    }

    public List<AchievementTypeToSync> GetAchievementTypesToSync()
    {
      Func<List<AchievementTypeToSync>> query = () => this.syncGateway.GetAchievementTypesToSync(this.credentials);

      // Type lists are timed under the same area as the records they describe.
      return this.RunStopWatch(typeof(Achievements), query);
    }

    public List<TalveniaDataObject> GetBehaviours()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetBehaviourIncidents(this.credentials);

      return this.RunStopWatch(typeof(Behaviours), query);
    }

    public List<BehaviourTypeToSync> GetBehaviourTypesToSync()
    {
      Func<List<BehaviourTypeToSync>> query = () => this.syncGateway.GetBehaviourTypesToSync(this.credentials);

      return this.RunStopWatch(typeof(Behaviours), query);
    }

    public List<TalveniaDataObject> GetAssessmentMarksheets()
    {
      Func<List<TalveniaDataObject>> query = () 
        => this.syncGateway.GetAssessmentMarksheets(this.credentials);

      return this.RunStopWatch(typeof(Assessments), query);
    }

    public List<MarksheetSummaryToUpdate> GetMarksheetsToUpdate()
    {
      Func<List<MarksheetSummaryToUpdate>> query = () 
        => this.syncGateway.GetMarksheetsToUpdate(this.credentials);

      return this.RunStopWatch(typeof(Assessments), query);
    }

    public List<TalveniaDataObject> GetMedicalConditions()
    {
      Func<List<TalveniaDataObject>> query = () =>
      {
        // Conditions come first and their member relationships are appended after them, and both
        // remote calls count as one timing.
        List<TalveniaDataObject> itemsToUpload = new List<TalveniaDataObject>();
        itemsToUpload.AddRange(this.syncGateway.GetMedicalConditions(this.credentials));
        itemsToUpload.AddRange(this.syncGateway.GetMedicalConditionMemberRelationships(this.credentials));

        return itemsToUpload;
      };

      return this.RunStopWatch(typeof(MedicalConditions), query);
    }

    public List<TalveniaDataObject> GetTimetableSubjects()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetTimetableSubjects(this.credentials);

      return this.RunStopWatch(typeof(Timetables), query);
    }

    public List<TalveniaDataObject> GetTimetableRooms()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetTimetableRooms(this.credentials);

      return this.RunStopWatch(typeof(Timetables), query);
    }

    public List<TalveniaDataObject> GetTimetablePeriods()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetTimetablePeriods(this.credentials);

      return this.RunStopWatch(typeof(Timetables), query);
    }

    public List<TalveniaDataObject> GetTimetableClasses()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetTimetableClasses(this.credentials);

      return this.RunStopWatch(typeof(Timetables), query);
    }

    public List<TalveniaDataObject> GetTimetableClassStudents()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetTimetableClassStudents(this.credentials);

      return this.RunStopWatch(typeof(Timetables), query);
    }

    public List<TalveniaDataObject> GetTimetableClassSupervisors()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetTimetableClassSupervisors(this.credentials);

      return this.RunStopWatch(typeof(Timetables), query);
    }

    public List<TalveniaDataObject> GetTimetableClassRooms()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetTimetableClassRooms(this.credentials);

      return this.RunStopWatch(typeof(Timetables), query);
    }

    public void UploadSyncActions(List<SyncAction> syncActions, long databaseImportId)
    {
      // Each call sends one Process batch per concrete entity type that is the given type or
      // derives from it, and the calls run in this order. Actions whose entity matches none of
      // these types or the chunked call below are not uploaded.
      this.UploadSyncBaseType(databaseImportId, syncActions, typeof(TalveniaEntity));
      this.UploadSyncBaseType(databaseImportId, syncActions, typeof(TalveniaEntityLink));
      this.UploadSyncBaseType(databaseImportId, syncActions, typeof(TalveniaDinnerMoneyEntity));
      this.UploadSyncBaseType(databaseImportId, syncActions, typeof(TalveniaDataAboutAMember));
      this.UploadSyncBaseType(databaseImportId, syncActions, typeof(AcademicYear));
      this.UploadSyncBaseType(databaseImportId, syncActions, typeof(TimetableClass));

      // Split into 1000s to reduce memory and time taken to upload & process.
      this.UploadChunkedBaseTypeExceptSpecifiedType(databaseImportId, syncActions,
        typeof(TalveniaDataAboutTimetableClass), typeof(TimetableClass));
    }

    public void UpdateMarksheetSummaries(bool importMarksheets, List<MarksheetSummaryToUpdate> marksheets)
    {
      // The void service call is timed through the Action overload of RunStopWatch.
      Action query = () => syncGateway.UpdateMarksheetSummaries(credentials, importMarksheets, marksheets);
      RunStopWatch(typeof(Assessments), query);
    }

    public List<TalveniaDataObject> GetDinnerMoneyPaymentsReceived()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetDinnerMoneyPaymentsReceived(this.credentials);

      return this.RunStopWatch(typeof(DinnerMoney), query);
    }

    public List<TalveniaDataObject> GetMealPurchaseRegisterHistory()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetMealPurchaseRegisterHistory(this.credentials);

      return this.RunStopWatch(typeof(DinnerMoney), query);
    }

    public List<TalveniaDataObject> GetAccountPaymentsInTheDinnerMoneyTransactionsList()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetAccountPaymentsInTheDinnerMoneyTransactionsList(this.credentials);

      return this.RunStopWatch(typeof(DinnerMoney), query);
    }

    public List<TalveniaDataObject> GetFreeSchoolMealMemberships()
    {
      Func<List<TalveniaDataObject>> query = () => this.syncGateway.GetFreeSchoolMealMemberships(this.credentials);

      return this.RunStopWatch(typeof(FreeSchoolMeals), query);
    }

    public List<OptedOutMember> GetOptedOutMembers()
    {
      // Not timed, unlike most reads.
      return this.syncGateway.GetOptedOutmembers(this.credentials);
    }

    public void UploadImportStatistics(List<ImportStatistics> importStatistics)
    {
      this.syncGateway.UploadImportStatistics(this.credentials, importStatistics);
    }

    public void UpdateFSMTransitionalProtectionStatuses(List<Member> members)
    {
      // Only members with the flag set are kept, so every value sent is true and members without
      // it are left out. long.Parse throws on a non-numeric MisID, and ToDictionary throws on a
      // repeated MisID.
      Dictionary<long, bool> values = members
        .Where(m => { return m.FSMTransitionalProtection; })
        .ToDictionary(m => long.Parse(m.MisID), m => m.FSMTransitionalProtection);

      this.syncGateway.UpdateFSMTransitionalProtectionStatuses(this.credentials, values);
    }

    public void WriteSyncDataFailures(List<DataReadFailure> dataReadFailures, long importDatasetId)
    {
      this.syncGateway.WriteSyncDataFailures(this.credentials, dataReadFailures, importDatasetId);
    }

    /// <summary>
    /// Elapsed time is added to the area's running TimeTakenForTalveniaData, so several fetches that
    /// share an area type add up into one figure. If the query throws, nothing is recorded and the
    /// exception reaches the caller.
    /// </summary>
    private T RunStopWatch<T>(Type type, Func<T> query)
    {
      T returnVal;
      var stopwatch = new Stopwatch();
      stopwatch.Start();
      returnVal = query();
      stopwatch.Stop();

      // With a null log the query still runs and its result is returned; only the statistic is
      // skipped.
      if (this.log != null)
      {
        this.log.WriteImportStatistic(type, a => a.TimeTakenForTalveniaData += stopwatch.Elapsed);
      }

      return returnVal;
    }

    /// <summary>
    /// Lets void calls reuse the generic timing path by wrapping them in a function that returns
    /// null.
    /// </summary>
    private void RunStopWatch(Type type, Action query)
    {
      RunStopWatch(type, () =>
      {
        query();
        return null as object;
      });
    }

    /// <summary>
    /// Builds the binding that Open uses, with transport security for remote hosts and plain HTTP
    /// for local ones.
    /// </summary>
    private System.ServiceModel.Channels.Binding GetSyncGatewayBinding(bool isLocal, bool disableKeepAlive)
    {
      var httpSyncGatewayBinding = new System.ServiceModel.WSHttpBinding();
      if (!isLocal)
      {
        // Transport mode means HTTPS with no HTTP-level client credential; the caller's identity
        // travels in the credentials argument of each call.
        httpSyncGatewayBinding.Security.Mode = System.ServiceModel.SecurityMode.Transport;
        httpSyncGatewayBinding.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None;
      }
      else
      {
        httpSyncGatewayBinding.Security.Mode = System.ServiceModel.SecurityMode.None;
      }

      // Twenty-minute send and receive timeouts give room for long fetches and large uploads.
      httpSyncGatewayBinding.ReceiveTimeout = new TimeSpan(0, 20, 0);
      httpSyncGatewayBinding.SendTimeout = new TimeSpan(0, 20, 0);
      httpSyncGatewayBinding.BypassProxyOnLocal = false;
      httpSyncGatewayBinding.TransactionFlow = false;
      httpSyncGatewayBinding.HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard;
      // Buffer, message and reader-quota limits are set just under int.MaxValue so large payloads
      // are not rejected by size checks.
      httpSyncGatewayBinding.MaxBufferPoolSize = int.MaxValue - 1;
      httpSyncGatewayBinding.MaxReceivedMessageSize = int.MaxValue - 1;
      httpSyncGatewayBinding.MessageEncoding = System.ServiceModel.WSMessageEncoding.Text;
      httpSyncGatewayBinding.TextEncoding = System.Text.Encoding.UTF8;
      httpSyncGatewayBinding.AllowCookies = false;
      httpSyncGatewayBinding.ReaderQuotas = new XmlDictionaryReaderQuotas()
      {
        MaxArrayLength = Int32.MaxValue - 1,
        MaxBytesPerRead = Int32.MaxValue - 1,
        MaxDepth = Int32.MaxValue - 1,
        MaxNameTableCharCount = Int32.MaxValue - 1,
        MaxStringContentLength = Int32.MaxValue - 1
      };
      httpSyncGatewayBinding.UseDefaultWebProxy = true;

      if (disableKeepAlive)
      {
        // WSHttpBinding does not expose KeepAliveEnabled, so it is converted to a CustomBinding to
        // reach its HTTP transport element. Find also matches the HTTPS transport element, which
        // derives from it. With keep-alive off, each request opens a new connection.
        var customBinding = new System.ServiceModel.Channels.CustomBinding(httpSyncGatewayBinding);
        customBinding.Elements.Find<System.ServiceModel.Channels.HttpTransportBindingElement>().KeepAliveEnabled = false;
        return customBinding;
      }

      return httpSyncGatewayBinding;
    }

    /// <summary>
    /// Unlike UploadSyncBaseType, this matches only strict subclasses of the base type, not the
    /// base type itself. It mixes all matching subclasses in each chunk.
    /// </summary>
    private void UploadChunkedBaseTypeExceptSpecifiedType(long databaseImportId, IEnumerable<SyncAction> syncActionsList, Type baseTypeToUpload, Type specificInheritedTypeToExclude)
    {
      // IsSubclassOf is false for the type itself, so entities whose exact type is the base type
      // are left out here.
      var baseTypeSyncActions = syncActionsList.Where(sa => sa.Entity.GetType().IsSubclassOf(baseTypeToUpload)).ToList();

      var syncActions = baseTypeSyncActions;

      if (specificInheritedTypeToExclude != null)
      {
        var inheritedTypeSyncActions = baseTypeSyncActions
          .Where(sa => sa.Entity.GetType() == specificInheritedTypeToExclude)
          .OrderBy(a => a.Entity.GetType())
          .ToList();

        // Except compares with default SyncAction equality and also returns each distinct element
        // once.
        syncActions = baseTypeSyncActions.Except(inheritedTypeSyncActions).ToList();
      }

      // Example: 2500 actions give i = 0, 1000 and 2000 with chunk sizes 1000, 1000 and 500; an
      // empty list makes no call.
      for (var i = 0; i < syncActions.Count(); i += 1000)
      {
        var recordsSize = 1000;
        if (i + 1000 > syncActions.Count())
        {
          // Last chunk - size may be less then 1000;
          recordsSize = syncActions.Count() - i;
        }

        var chunkofSyncActions = syncActions.GetRange(i, recordsSize);

        // Each chunk is a separate Process call under the same import ID, so a failure part way
        // leaves the earlier chunks already sent.
        this.syncGateway.Process(this.credentials, chunkofSyncActions, databaseImportId);
      }
    }

    /// <summary>
    /// Groups actions by the exact runtime type of their entity, covering the base type and every
    /// subclass found. It sends one Process call per group.
    /// </summary>
    private void UploadSyncBaseType(long databaseImportId, List<SyncAction> syncActionsList, Type baseTypeToUpload)
    {
      // Distinct keeps each concrete type once, so two subclasses present in the list give exactly
      // two Process calls.
      var typesFound = syncActionsList
        .Where(sa => (sa.Entity.GetType().IsSubclassOf(baseTypeToUpload) || sa.Entity.GetType() == baseTypeToUpload))
        .Select(sa => sa.Entity.GetType())
        .Distinct();

      foreach (var item in typesFound)
      {
        var syncActions = syncActionsList.Where(sa => sa.Entity.GetType() == item).ToList();
        if (syncActions.Count > 0)
        {
          this.syncGateway.Process(this.credentials, syncActions, databaseImportId);
        }
      }
    }
  }
}
