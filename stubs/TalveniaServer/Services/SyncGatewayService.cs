using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Xml.Linq;
using Talvenia.MIS.SyncGateway;

namespace TalveniaServer.Services
{
    /// <summary>
    /// Stands in for the Talvenia server's SyncGateway WCF service (ISyncGateway, Talvenia.MIS.SyncGateway): a ServiceHost on
    /// http://127.0.0.1:SyncGatewayPort/SyncGateway.svc, WSHttpBinding with security None. Each call's Credentials must
    /// name an open session; the school is the session user's. It keeps each school's synced records per entity type and
    /// applies Process inserts, updates and deletes to them; one session at a time holds a school's import lock. The
    /// settings, datasets and the school's academic year come from syncgateway.xml (SyncGatewaySettingsFile).
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class SyncGatewayService : ISyncGateway, IServerPart
    {
        private ServiceHost host;
        private Store store;
        private static long lastImportDatasetId = 1000;

        /// <summary>The address the running service listens on.</summary>
        public static string Address { get; private set; }

        public void Start(Store store, int port)
        {
            this.store = store;
            string file = ConfigurationManager.AppSettings["SyncGatewaySettingsFile"] ?? "syncgateway.xml";
            LoadSettings(store, XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)));

            int syncPort;
            if (!int.TryParse(ConfigurationManager.AppSettings["SyncGatewayPort"], out syncPort) || syncPort == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                syncPort = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            Address = "http://127.0.0.1:" + syncPort + "/SyncGateway.svc";
            WSHttpBinding binding = new WSHttpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue - 1 };
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue - 1;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue - 1;
            host = new ServiceHost(this, new Uri(Address));
            host.AddServiceEndpoint(typeof(ISyncGateway), binding, "");
            host.Open();
        }

        public void Stop()
        {
            if (host != null) host.Close();
            host = null;
        }

        private static void LoadSettings(Store store, XElement settings)
        {
            foreach (XElement school in settings.Elements("school"))
            {
                SyncSchool sync = new SyncSchool
                {
                    Settings = new ImportSettings(),
                    OlrEnabled = (bool?)school.Attribute("olrEnabled") ?? false,
                    SingleThreaded = (bool?)school.Attribute("singleThreaded") ?? false,
                    RunDataSampler = (bool?)school.Attribute("runDataSampler") ?? false,
                    NeedsFSMTPFromMIS = (bool?)school.Attribute("needsFSMTPFromMIS") ?? false,
                    UpdateMarksheetsOnImport = false,
                };
                foreach (XElement setting in school.Element("ImportSettings").Elements())
                {
                    var property = typeof(ImportSettings).GetProperty(setting.Name.LocalName);
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(sync.Settings, setting.Value == "" ? null : TypeDescriptor.GetConverter(type).ConvertFromInvariantString(setting.Value));
                }
                foreach (XElement dataset in school.Elements("dataset"))
                    sync.Datasets.Add(new DatasetToSync { DataSetID = (int)dataset.Attribute("id"), Hash = (string)dataset.Attribute("hash") ?? "" });
                foreach (XElement year in school.Elements("academicYear"))
                    Apply(sync, new AcademicYear { Start = (DateTime)year.Attribute("start"), End = (DateTime)year.Attribute("end") }, SyncActionType.Insert);
                foreach (XElement type in school.Elements("behaviourTypeToSync"))
                    sync.BehaviourTypesToSync.Add(new BehaviourTypeToSync { BehaviourCode = (string)type.Attribute("code") });
                foreach (XElement type in school.Elements("achievementTypeToSync"))
                    sync.AchievementTypesToSync.Add(new AchievementTypeToSync { AchievementCode = (string)type.Attribute("code") });
                foreach (XElement marksheet in school.Elements("marksheetToUpdate"))
                    sync.MarksheetsToUpdate.Add(new MarksheetSummaryToUpdate { AssessmentMarksheetMISID = (string)marksheet.Attribute("id"), MarksheetDescription = (string)marksheet.Attribute("description") });
                store.SyncSchools[(int)school.Attribute("id")] = sync;
            }
        }

        /// <summary>The key a record is held under: the MIS ids that name it.</summary>
        public static string Key(TalveniaDataObject record)
        {
            if (record is TalveniaEntity) return ((TalveniaEntity)record).MisID;
            if (record is MemberContactDetail) return ((MemberContactDetail)record).MemberMisID + "|" + ((MemberContactDetail)record).ContactDetailMisID;
            if (record is GroupMembership) return ((GroupMembership)record).GroupMisID + "|" + ((GroupMembership)record).MemberMisID;
            if (record is FreeSchoolMealMembership) return ((FreeSchoolMealMembership)record).MisPersonId;
            if (record is TalveniaDataAboutAMember) return ((TalveniaDataAboutAMember)record).MisRecordId + "|" + ((TalveniaDataAboutAMember)record).MisPersonId;
            if (record is TalveniaDataAboutTimetableClass)
            {
                TalveniaDataAboutTimetableClass t = (TalveniaDataAboutTimetableClass)record;
                return t.MisGroupId + "|" + t.MisPeriodId + "|" + t.MisRecordId;
            }
            if (record is TalveniaDinnerMoneyEntity) return ((TalveniaDinnerMoneyEntity)record).Reference + "|" + ((TalveniaDinnerMoneyEntity)record).MisID;
            if (record is AcademicYear) return "";
            throw new FaultException("Records of type " + record.GetType().Name + " are not synced.");
        }

        private static void Apply(SyncSchool school, TalveniaDataObject record, SyncActionType type)
        {
            string typeName = record.GetType().Name;
            Dictionary<string, TalveniaDataObject> records;
            if (!school.Data.TryGetValue(typeName, out records)) school.Data[typeName] = records = new Dictionary<string, TalveniaDataObject>();
            if (type == SyncActionType.Delete) records.Remove(Key(record));
            else records[Key(record)] = record;
        }

        /// <summary>The school of the session the credentials name; a fault when they name none.</summary>
        private SyncSchool School(Credentials credentials, out Session session)
        {
            session = credentials == null ? null : store.FindSession(new object[] { credentials.Username, credentials.SessionID, credentials.MemorableData });
            if (session == null) throw new FaultException("The session is not valid. Please sign in again.");
            SyncSchool school;
            if (!store.SyncSchools.TryGetValue(store.FindAccount(session.UserName).SchoolId, out school))
                throw new FaultException("The school is not set up for MIS synchronisation.");
            return school;
        }

        private T Read<T>(Credentials credentials, Func<SyncSchool, T> read)
        {
            lock (store)
            {
                Session session;
                return read(School(credentials, out session));
            }
        }

        private void Write(Credentials credentials, Action<SyncSchool, Session> write)
        {
            lock (store)
            {
                Session session;
                SyncSchool school = School(credentials, out session);
                write(school, session);
            }
        }

        private SyncImport LockedImport(SyncSchool school, Session session, long datasetImportId)
        {
            if (school.LockedBySession != session.SessionID || school.CurrentImport == null || school.CurrentImport.ImportDatasetId != datasetImportId)
                throw new FaultException("The import is not locked by this session.");
            return school.CurrentImport;
        }

        public ImportSettings LockImportAndGetSettings(Credentials credentials)
        {
            ImportSettings settings = null;
            Write(credentials, (school, session) =>
            {
                if (school.LockedBySession != 0) return;
                school.LockedBySession = session.SessionID;
                school.Imports.Add(new SyncImport { ImportDatasetId = ++lastImportDatasetId, UserName = session.UserName, Started = DateTime.Now });
                settings = school.Settings;
            });
            return settings;
        }

        public List<DatasetToSync> GetDatasetsToSync(Credentials credentials)
        {
            return Read(credentials, school => school.Datasets.Select(d => new DatasetToSync
            {
                DataSetID = d.DataSetID,
                Hash = d.Hash,
                ImportDatasetID = school.CurrentImport == null ? 0 : school.CurrentImport.ImportDatasetId
            }).ToList());
        }

        public void UnlockImportAndMarkAsComplete(Credentials credentials, string errorsAndWarnings, string hash, bool isSuccessful, int nonFatalErrors)
        {
            Write(credentials, (school, session) =>
            {
                if (school.LockedBySession != session.SessionID) throw new FaultException("The import is not locked by this session.");
                SyncImport import = school.CurrentImport;
                import.Finished = DateTime.Now;
                import.Success = isSuccessful;
                import.ErrorsAndWarnings = errorsAndWarnings;
                import.NonFatalErrors = nonFatalErrors;
                school.LockedBySession = 0;
                Console.WriteLine("SyncGateway: import {0} {1} ({2} inserts, {3} updates, {4} deletes); holds {5}", import.ImportDatasetId,
                    isSuccessful ? "succeeded" : "failed: " + errorsAndWarnings, import.Inserts, import.Updates, import.Deletes,
                    string.Join(", ", school.Data.Where(d => d.Value.Count > 0).Select(d => d.Value.Count + " " + d.Key)));
            });
        }

        public void Process(Credentials credentials, List<SyncAction> actions, long datasetImportId)
        {
            Write(credentials, (school, session) =>
            {
                SyncImport import = LockedImport(school, session, datasetImportId);
                foreach (SyncAction action in actions)
                {
                    Apply(school, action.Entity, action.Type);
                    if (action.Type == SyncActionType.Insert) import.Inserts++;
                    else if (action.Type == SyncActionType.Update) import.Updates++;
                    else import.Deletes++;
                }
            });
        }

        public void WriteSyncDataFailures(Credentials credentials, List<DataReadFailure> failures, long importId)
        {
            Write(credentials, (school, session) => LockedImport(school, session, importId).Failures.AddRange(failures));
        }

        public bool SchoolShouldRunImportInSingleThread(Credentials credentials) { return Read(credentials, school => school.SingleThreaded); }
        public bool IsOlrEnabled(Credentials credentials) { return Read(credentials, school => school.OlrEnabled); }
        public bool DoesSchoolNeedFSMTPFromMIS(Credentials credentials) { return Read(credentials, school => school.NeedsFSMTPFromMIS); }
        public bool CheckWhetherToRunDataSampler(Credentials credentials) { return Read(credentials, school => school.RunDataSampler); }
        public Licence GetLicence(Credentials credentials) { return Read(credentials, school => new Licence()); }
        public List<OptedOutMember> GetOptedOutmembers(Credentials credentials) { return Read(credentials, school => new List<OptedOutMember>()); }
        public List<BehaviourTypeToSync> GetBehaviourTypesToSync(Credentials credentials) { return Read(credentials, school => school.BehaviourTypesToSync.ToList()); }
        public List<AchievementTypeToSync> GetAchievementTypesToSync(Credentials credentials) { return Read(credentials, school => school.AchievementTypesToSync.ToList()); }
        public List<MarksheetSummaryToUpdate> GetMarksheetsToUpdate(Credentials credentials) { return Read(credentials, school => school.MarksheetsToUpdate.ToList()); }

        public void UpdateMarksheetSummaries(Credentials credentials, bool updateOnImport, List<MarksheetSummaryToUpdate> marksheetSummaries)
        {
            Write(credentials, (school, session) =>
            {
                school.UpdateMarksheetsOnImport = updateOnImport;
                foreach (MarksheetSummaryToUpdate summary in marksheetSummaries)
                {
                    MarksheetSummaryToUpdate held = school.MarksheetsToUpdate.Find(m => m.AssessmentMarksheetMISID == summary.AssessmentMarksheetMISID);
                    if (held != null) held.MarksheetDescription = summary.MarksheetDescription;
                }
            });
        }

        public void UpdateFSMTransitionalProtectionStatuses(Credentials credentials, Dictionary<long, bool> members)
        {
            Write(credentials, (school, session) =>
            {
                foreach (KeyValuePair<long, bool> member in members) school.FSMTransitionalProtection[member.Key] = member.Value;
            });
        }

        public void UploadImportStatistics(Credentials credentials, List<ImportStatistics> importStatistics)
        {
            Write(credentials, (school, session) => school.Statistics.AddRange(importStatistics));
        }

        public void UploadDataSamplerResult(Credentials credentials, List<Sample> samples)
        {
            Write(credentials, (school, session) =>
            {
                school.Samples.AddRange(samples);
                Console.WriteLine("SyncGateway: data sampler: {0}", string.Join("; ", samples.GroupBy(s => "year " + s.SampleYearGroup + " (" + s.SampleMisID + ")")
                    .Select(g => g.Key + " holds " + string.Join(", ", g.Where(s => s.IsDataPresent).Select(s => s.DataArea)))));
            });
        }

        public void NotifyOfImportError(Credentials credentials, ImportFailureLogFile logFile)
        {
            Write(credentials, (school, session) => school.FailureLogs.Add(logFile));
        }

        public void SetImportDebugOutput(Credentials credentials, bool enabled)
        {
            Write(credentials, (school, session) => school.Settings.ImportDebugOutput = enabled);
        }

        public object DummyMethod(object u, PrimeStrategy ps) { return null; }

        public List<TalveniaDataObject> GetGroups(Credentials c) { return Read(c, s => s.All("Group")); }
        public List<TalveniaDataObject> GetMembers(Credentials c) { return Read(c, s => s.All("Member")); }
        public List<TalveniaDataObject> GetContactDetails(Credentials c) { return Read(c, s => s.All("ContactDetail")); }
        public List<TalveniaDataObject> GetGroupMemberships(Credentials c) { return Read(c, s => s.All("GroupMembership")); }
        public List<TalveniaDataObject> GetMemberContactDetailsLinks(Credentials c) { return Read(c, s => s.All("MemberContactDetail")); }
        public List<TalveniaDataObject> GetDinnerMoneyPaymentsReceived(Credentials c) { return Read(c, s => s.All("PaymentsReceivedThroughTalvenia")); }
        public List<TalveniaDataObject> GetAccountPaymentsInTheDinnerMoneyTransactionsList(Credentials c) { return Read(c, s => s.All("AccountPaymentsInTheDinnerMoneyTransactionsList")); }
        public List<TalveniaDataObject> GetMealPurchaseRegisterHistory(Credentials c) { return Read(c, s => s.All("MealPurchaseRegisterHistory")); }
        public List<TalveniaDataObject> GetBehaviourIncidents(Credentials c) { return Read(c, s => s.All("BehaviourIncident")); }
        public List<TalveniaDataObject> GetAchievements(Credentials c) { return Read(c, s => s.All("Achievement")); }
        public List<TalveniaDataObject> GetPostalAddresses(Credentials c) { return Read(c, s => s.All("PostalAddress")); }
        public List<TalveniaDataObject> GetPostalAddressPersonRelationships(Credentials c) { return Read(c, s => s.All("PostalAddressPersonDetail")); }
        public List<TalveniaDataObject> GetMedicalConditions(Credentials c) { return Read(c, s => s.All("MedicalCondition")); }
        public List<TalveniaDataObject> GetMedicalConditionMemberRelationships(Credentials c) { return Read(c, s => s.All("MedicalConditionPersonDetail")); }
        public List<TalveniaDataObject> GetTimetableSubjects(Credentials c) { return Read(c, s => s.All("TimetableSubject")); }
        public List<TalveniaDataObject> GetTimetableRooms(Credentials c) { return Read(c, s => s.All("TimetableRoom")); }
        public List<TalveniaDataObject> GetTimetablePeriods(Credentials c) { return Read(c, s => s.All("TimetablePeriod")); }
        public List<TalveniaDataObject> GetTimetableClasses(Credentials c) { return Read(c, s => s.All("TimetableClass")); }
        public List<TalveniaDataObject> GetTimetableClassStudents(Credentials c) { return Read(c, s => s.All("TimetableClassStudent")); }
        public List<TalveniaDataObject> GetTimetableClassSupervisors(Credentials c) { return Read(c, s => s.All("TimetableClassSupervisor")); }
        public List<TalveniaDataObject> GetTimetableClassRooms(Credentials c) { return Read(c, s => s.All("TimetableClassRoom")); }
        public List<TalveniaDataObject> GetUnexplainedAbsences(Credentials c) { return Read(c, s => s.All("UnexplainedAbsenceSession")); }
        public List<TalveniaDataObject> GetAttendanceSummaries(Credentials c) { return Read(c, s => s.All("AttendanceSummary")); }
        public List<TalveniaDataObject> GetAssessmentMarksheets(Credentials c) { return Read(c, s => s.All("MarksheetDetail")); }
        public List<TalveniaDataObject> GetFreeSchoolMealMemberships(Credentials c) { return Read(c, s => s.All("FreeSchoolMealMembership")); }
        public TalveniaDataObject GetAcademicYear(Credentials c) { return Read(c, s => s.All("AcademicYear").FirstOrDefault()); }
    }
}
