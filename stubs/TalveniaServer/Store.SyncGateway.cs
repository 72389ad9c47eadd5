using System;
using System.Collections.Generic;
using Talvenia.MIS.SyncGateway;

namespace TalveniaServer
{
    /// <summary>The SyncGateway's part of the store: each school's synced data, import lock, settings and reports.</summary>
    public partial class Store
    {
        public Dictionary<int, SyncSchool> SyncSchools = new Dictionary<int, SyncSchool>();
    }

    public class SyncSchool
    {
        /// <summary>Synced records per entity type name, keyed by the record's MIS ids.</summary>
        public Dictionary<string, Dictionary<string, TalveniaDataObject>> Data = new Dictionary<string, Dictionary<string, TalveniaDataObject>>();
        public ImportSettings Settings;
        public List<DatasetToSync> Datasets = new List<DatasetToSync>();
        public bool OlrEnabled, SingleThreaded, RunDataSampler, NeedsFSMTPFromMIS;
        public List<BehaviourTypeToSync> BehaviourTypesToSync = new List<BehaviourTypeToSync>();
        public List<AchievementTypeToSync> AchievementTypesToSync = new List<AchievementTypeToSync>();
        public List<MarksheetSummaryToUpdate> MarksheetsToUpdate = new List<MarksheetSummaryToUpdate>();
        public bool UpdateMarksheetsOnImport;
        /// <summary>The session holding the import lock (0: unlocked).</summary>
        public int LockedBySession;
        public List<SyncImport> Imports = new List<SyncImport>();
        public Dictionary<long, bool> FSMTransitionalProtection = new Dictionary<long, bool>();
        public List<ImportStatistics> Statistics = new List<ImportStatistics>();
        public List<Sample> Samples = new List<Sample>();
        public List<ImportFailureLogFile> FailureLogs = new List<ImportFailureLogFile>();

        public SyncImport CurrentImport
        {
            get { return Imports.Count == 0 ? null : Imports[Imports.Count - 1]; }
        }

        public List<TalveniaDataObject> All(string typeName)
        {
            Dictionary<string, TalveniaDataObject> records;
            return Data.TryGetValue(typeName, out records) ? new List<TalveniaDataObject>(records.Values) : new List<TalveniaDataObject>();
        }
    }

    /// <summary>One import: from the lock to the unlock, with the actions applied and the data read failures.</summary>
    public class SyncImport
    {
        public long ImportDatasetId;
        public string UserName;
        public DateTime Started;
        public DateTime? Finished;
        public bool Success;
        public string ErrorsAndWarnings;
        public int NonFatalErrors;
        public int Inserts, Updates, Deletes;
        public List<DataReadFailure> Failures = new List<DataReadFailure>();
    }
}
