/*
 * Syncs achievements by comparing MIS records, read in batches, against those already held in
 * Talvenia, and collects the resulting sync actions. Process loads the Talvenia achievements,
 * drops null entries and builds the handler from them, then starts the MIS batch read. The batch
 * callback records each batch for CSV export and adds the handler's comparison actions. Deletions
 * are requested from the handler only after all batches have been compared, so they come last in
 * the returned list.
 */
using Talvenia.MIS.Importer.DataAccess;
using SyncAction = Talvenia.MIS.SyncGateway.SyncAction;
using AchievementSim = Talvenia.MIS.SyncGateway.Achievement;
using Talvenia.MIS.SyncGateway;
using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.EqualityComparer;

namespace Talvenia.MIS.Importer.Areas
{
    public class Achievements : ImportArea
    {
        private AboutAMemberToActionBatchedHandler<AchievementSim> handler;
        private List<SyncAction> allSyncActions;

        public Achievements(IImportSession importSession, IMisDataAccess misDataAccess, ITalveniaDataAccess talveniaDataAccess, ILog log)
            : base(importSession, misDataAccess, talveniaDataAccess, log) { Name = "Achievements"; }

        public override bool ShouldExecute { get { return ImportSession.ImportSettings.ReadAchievementBasic == true; } }

        public override string ExecuteMessage { get { return GetExecutionMessage(ImportSession.IsOlrEnabled, ShouldExecute); } }

        public override IEnumerable<SyncAction> Process(ImportData importData)
        {
            // Stays null when all types are imported, and that null is passed to the MIS batch
            // read as its type filter.
            List<AchievementTypeToSync> achievementTypesToSync = null;
            if (ImportSession.ImportSettings.ImportAllAchievementTypes == false)
                achievementTypesToSync = TalveniaDataAccess.GetAchievementTypesToSync();

            // Both lists are reset on each call, so a second Process carries over no earlier
            // batches or actions.
            SymetroData = new List<TalveniaDataObject>();
            allSyncActions = new List<SyncAction>();

            TalveniaData = TalveniaDataAccess.GetAchievements();

            // Runs before the handler is built, so the handler's list holds no null entries.
            CheckTalveniaData();

            handler = new AboutAMemberToActionBatchedHandler<AchievementSim>(TalveniaData.OfType<AchievementSim>().ToList());

            // The callback uses handler and allSyncActions, so both must already be set before
            // this call.
            MisDataAccess.GetAchievementsByBatch(achievementTypesToSync, ImportSession.ImportSettings.AchievementEarliestDateToSync, AchievementsBatchReceived);

            CheckCancellation();

            allSyncActions.AddRange(handler.GetDeletions());

            CheckCancellation();

            return allSyncActions;
        }

        private void CheckTalveniaData()
        {
            var nullAchievements = TalveniaData.RemoveAll(d => d == null);
            if (nullAchievements > 0) Log.ScLogWarn(string.Format("There are {0} null achievements coming from Talvenia.", nullAchievements));
        }

        private void AchievementsBatchReceived(List<AchievementSim> achievements)
        {
            // Copies the batch into a new list, which is then both stored for export and compared.
            var importAchievements = achievements.ToList();
            SymetroData.AddRange(importAchievements);

            var syncActions = handler.Compare(importAchievements);

            allSyncActions.AddRange(syncActions);
        }

        public override Dictionary<Type, string> SymetroDataToCsv()
        {
            var data = base.SymetroDataToCsv();
            // Adds the achievements gathered from every batch of the last Process to the base
            // export map.
            data.Add(typeof(AchievementSim), SymetroData.OfType<AchievementSim>().ToCsv());
            return data;
        }
    }
}
