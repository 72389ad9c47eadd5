/*
 * Runs one MIS import for a user: gets their credentials, opens the Talvenia connection, requests
 * MIS synchronisation, then tries to take the import lock and read the settings. With the lock
 * held it picks the dataset, builds an import session and runs the importer service, then unlocks
 * with the error count, result text and success flag. Once the lock is taken, each exit path
 * attempts to unlock.
 */
using Talvenia.MIS.Importer.DataAccess;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Importer
{
    public class MISImporter
    {
        /// <summary>
        /// Set on each Import call and kept for the unlock calls, including the one in the catch
        /// block.
        /// </summary>
        private Credentials credentials;
        private readonly ILog logger;
        private readonly IImporterDataAccess importerDataAccess;
        private readonly TalveniaDataAccess talveniaDataAccess;
        private readonly IMisDataAccess misDataAccess;
        private readonly string syncGatewayUrl;

        public MISImporter(IImporterDataAccess importerDataAccess, IMisDataAccess misDataAccess, ILog logger, string syncGatewayUrl)
        {
            this.logger = logger;
            talveniaDataAccess = new TalveniaDataAccess(this.logger);
            this.importerDataAccess = importerDataAccess;
            this.misDataAccess = misDataAccess;
            this.syncGatewayUrl = syncGatewayUrl;
        }

        /// <summary>
        /// Any exception is logged and rethrown; an import lock held by this call is released
        /// before rethrowing.
        /// </summary>
        public void Import(string userName)
        {
            bool isLocked = false;
            try
            {
                logger.ScLogInfo($"Starting Import for {userName}");
                credentials = importerDataAccess.GetValidCrendentials(userName);
                talveniaDataAccess.Open(credentials, syncGatewayUrl, false, false);
                importerDataAccess.RequestMISSynchronisation(credentials);
                var importData = new ImportData();
                var importSettings = talveniaDataAccess.LockForImportAndGetSettings();
                // Read before the lock result is checked, so it is fetched even when the lock is
                // not taken.
                bool isOlrEnabled = talveniaDataAccess.IsOlrEnabled();
                // Null settings mean the lock was not taken, so the method returns without
                // unlocking.
                if (importSettings == null)
                {
                    importData.ImportResult = "Could not lock. Someone else is running the synchronisation.";
                    logger.ScLogInfo("Could not lock. Someone else is running the synchronisation.");
                    return;
                }
                isLocked = true;

                var datasetToSync = talveniaDataAccess.GetDatasetToSync();
                if (datasetToSync == null)
                {
                    importData.ImportResult = "No datasets with ID 1 to sync!";
                    logger.ScLogInfo("No datasets with ID 1 to sync!");
                    // Cleared before unlocking so that, if UnlockForImport throws, the catch block
                    // does not try to unlock again.
                    isLocked = false;
                    importerDataAccess.UnlockForImport(credentials, 0, importData.ImportResult, false);
                    return;
                }

                var importErrors = new System.Collections.Generic.List<ImportError>();
                var permissionErrors = new System.Collections.Generic.List<PermissionError>();
                var uploaderLog = new UploaderLog();
                // With one thread the session's parallel work runs one task at a time, and the
                // batch size of 1000 is passed to the session for the uploader.
                var uploaderBatchSize = 1000;
                var maxThreadCount = 1;

                var importSession = ImportSession.Create(importSettings, datasetToSync.ImportDatasetID, uploaderBatchSize, maxThreadCount, isOlrEnabled, importErrors, permissionErrors, uploaderLog);
                var importerService = new ImporterService(importSession, logger, misDataAccess, talveniaDataAccess);
                importerService.Start(importData);
                var importResult = importData.ImportResult;
                // isLocked is still true here, so if this unlock throws, the catch block retries
                // it with a zero count and the exception message.
                importerDataAccess.UnlockForImport(credentials, importErrors.Count, importResult, importData.Success);
            }
            catch (System.Exception ex)
            {
                logger.ScLogError(ex.Message);
                if (isLocked)
                {
                    try
                    {
                        importerDataAccess.UnlockForImport(credentials, 0, ex.Message, false);
                    }
                    catch (System.Exception unlockEx)
                    {
                        logger.ScLogError(unlockEx.Message);
                    }
                }
                throw;
            }
        }
    }
}
