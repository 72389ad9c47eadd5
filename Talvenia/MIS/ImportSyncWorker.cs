/*
 * Runs a data import as a BackgroundWorker. The constructor opens the data-access connection and
 * builds a log whose status changes go out as progress reports. OnDoWork starts RunImport on its
 * own thread and polls it so that a cancel can abort it; failures from the run are rethrown so
 * that completion receives them as e.Error. RunImport takes the import lock and settings, fetches
 * the dataset, builds the session and hands it to ImporterService, which fills the shared
 * importData. OnRunWorkerCompleted uploads area statistics, sets the debug mode and result
 * message, writes permission failures and unlocks, then sets Succeeded and ResultMessage before
 * raising the base event.
 */
namespace Talvenia.MIS
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using Talvenia.MIS.ExtensionMethods;
    using Talvenia.MIS.Queries;
    using Talvenia.MIS.GetData;
    using Talvenia.MIS.Importer;
    using Talvenia.MIS.Importer.DataAccess;
    using Talvenia.MIS.SyncGateway;

    public class ImportSyncWorker : BackgroundWorker
    {
        /// <summary>
        /// Measures the whole run: it is reset and started in OnDoWork, stopped in
        /// OnRunWorkerCompleted, and read through Elapsed.
        /// </summary>
        private readonly Stopwatch stopwatch = new Stopwatch();
        private readonly SymetroCredentials symetroCredentials;
        private readonly string version;
        /// <summary>
        /// Stays null until RunImport gets the lock; at completion a null value means no lock was
        /// taken, so reporting and unlocking are skipped.
        /// </summary>
        private Talvenia.MIS.SyncGateway.ImportSettings importSettings;
        /// <summary>
        /// Shared result of the run: ImporterService fills it on the import thread, and OnDoWork
        /// and the completion handlers read it afterwards.
        /// </summary>
        private readonly ImportData importData;
        private readonly ILog log;
        private readonly ITalveniaDataAccess talveniaDataAccess;
        /// <summary>
        /// Set in RunImport; its ImportDatasetID is needed when permission failures are written at
        /// completion.
        /// </summary>
        private DatasetToSync datasetToSync;        

        /// <summary>
        /// Last status text given to the log callback, kept so that only changes are reported.
        /// </summary>
        private string status = "Idle";

        /// <summary>
        /// Written by the import thread and read by the worker thread once that thread has ended;
        /// volatile so the read sees the write.
        /// </summary>
        private volatile Exception runImportException;

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "weird to see this before line has been used")]
        public ImportSyncWorker(
            string syncGatewayAddress, 
            bool disableKeepAlive,
            string symetroPath,
            Talvenia.MIS.SyncGateway.Credentials credentials,
            string symetroUser,
            string symetroPassword,
            int? symetroSignature,
            string version) : base()
        {
            // Loopback addresses, or one fixed gateway address, count as local; the flag is passed
            // on to Open.
            var gatewayIsLocal = new Uri(syncGatewayAddress).IsLoopback || syncGatewayAddress == "http://syncgateway.example/_syncGateway.svc";
            this.WorkerReportsProgress = true;
            this.WorkerSupportsCancellation = true;
            this.symetroCredentials = new SymetroCredentials
            {
                SymetroPath = symetroPath,
                SymetroUser = symetroUser,
                SymetroPassword = symetroPassword,
                SymetroSignature = symetroSignature,
            };
            this.version = version;

            // An unchanged status is dropped, so setting the same text twice gives one progress
            // report and one log entry.
            log = new Log(newStatus =>
            {
                if (status != newStatus)
                {
                    status = newStatus;
                    this.ReportProgress(0, status);
                    log.ScLogInfo(status);
                }
            });

            importData = new ImportData();
            talveniaDataAccess = new TalveniaDataAccess(log);
            talveniaDataAccess.Open(credentials, syncGatewayAddress, gatewayIsLocal, disableKeepAlive);
            // RunImport replaces this with a fresh instance, so this empty log is what readers see
            // only when no import session was created.
            this.UploaderLog = new UploaderLog();
        }

        public TimeSpan Elapsed
        {
            get { return this.stopwatch.Elapsed; }
        }

        public UploaderLog UploaderLog { get; private set; }

        /// <summary>
        /// Null until RunImport has both the lock and a dataset; the list is then handed to the
        /// import session, which adds to it, and the same holds for PermissionErrors.
        /// </summary>
        public List<ImportError> ImportErrors { get; private set; }

        public List<PermissionError> PermissionErrors { get; private set; }

        /// <summary>
        /// Set when the run completes: whether the import succeeded and was unlocked as such, and
        /// the message the account was unlocked with.
        /// </summary>
        public bool Succeeded { get; private set; }

        /// <summary>
        /// Set at completion to the message given to UnlockForImport, or to the import result when
        /// no lock was held.
        /// </summary>
        public string ResultMessage { get; private set; }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Reset before Start so each run is measured from zero.
            this.stopwatch.Reset();
            this.stopwatch.Start();

            // Checked before any thread starts; the throw reaches completion as e.Error with
            // importSettings still null, so no unlock is tried.
            if (string.IsNullOrEmpty(symetroCredentials.SymetroPath))
            {
                throw new InvalidOperationException("SYMETRO path has not been set.");
            }

            this.runImportException = null;
            // Exceptions from RunImport are caught into runImportException, because an exception
            // escaping a plain thread would not reach RunWorkerCompleted.
            Thread thread = new Thread(() => { try { this.RunImport(); } catch (Exception ex) { this.runImportException = ex; } });
            thread.Start();

            // Polls every 100 ms, so a cancel asked for just after a check is seen within about
            // 100 ms; the thread is then aborted and e.Cancel set, and no rethrow follows.
            while (thread.IsAlive)
            {
                Thread.Sleep(100);
                if (this.CancellationPending)
                {
                    log.StatusUpdatesCancelled();
                    thread.Abort();
                    e.Cancel = true;
                    return;
                }
            }

            // A failure recorded by the importer is thrown before one caught from the thread;
            // either one becomes e.Error at completion.
            if (!this.importData.Success && this.importData.ImportResultException != null)
            {
                // If we try and return an exception here we have problems serialising it. So throw it.
                throw this.importData.ImportResultException;
            }

            if (this.runImportException != null)
            {
                throw this.runImportException;
            }
        }

        private void RunImport()
        {
            log.SetStatus("Getting import settings and lock import process.");
            // A null result means the lock is held elsewhere; IsOlrEnabled is still queried before
            // that check.
            importSettings = talveniaDataAccess.LockForImportAndGetSettings();
            var isOlrEnabled = talveniaDataAccess.IsOlrEnabled();

            if (importSettings == null)
            {
                this.importData.ImportResult = "Could not lock. Someone else is running the synchronisation.";
                return;
            }

            datasetToSync = talveniaDataAccess.GetDatasetToSync();
            if (datasetToSync == null)
            {
                this.importData.ImportResult = "No ds with ID 1 to sync!";
                return;
            }

            IMisDataAccess symetroDataAccess = new SymetroDataAccess(symetroCredentials, log);
            this.ImportErrors = new List<ImportError>();
            this.PermissionErrors = new List<PermissionError>();
            this.UploaderLog = new UploaderLog();
            // Five upload threads, cut to one when debug output is on or the data access asks for
            // single-threaded running.
            var uploadThreads = importSettings.ImportDebugOutput || talveniaDataAccess.ShouldRunSingleThreaded() ? 1 : 5;
            // The session shares ImportErrors, PermissionErrors and UploaderLog with this worker,
            // so the errors it records are read at completion.
            IImportSession importSession = ImportSession.Create(importSettings, datasetToSync.ImportDatasetID, 1000, uploadThreads, isOlrEnabled, this.ImportErrors, PermissionErrors, this.UploaderLog);            
            
            log.SetStatus("Starting the import process");
            ImporterService importer = new ImporterService(importSession, log, symetroDataAccess, talveniaDataAccess);
            // Blocks the import thread until the import ends; importData carries Success,
            // ImportResult and any exception back.
            importer.Start(this.importData);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch'all' here")]
        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // Set true only when the import succeeded without an error; it is the success flag
            // given to UnlockForImport and the basis of Succeeded.
            var shouldReimport = false;
            var message = string.Empty;

            try
            {
                // A failed statistics upload is logged and swallowed, so it cannot stop the unlock
                // below.
                var importStatistics = log.GetImportAreaStatistics();
                if (importStatistics != null && importStatistics.Any())
                {
                    UploadImportStatistics(importStatistics);
                }
            }
            catch (Exception ex)
            {
                log.ScLogError("Could not upload import area statistics", ex);
            }

            try
            {
                // Without the lock (importSettings is null) there is nothing to report or unlock.
                if (e.Cancelled || importSettings == null)
                {
                    shouldReimport = false;
                    message = importData.ImportResult;
                }
                else
                {
                    // If we have debug true save off the log file at the end - before we enable/disable debugging
                    if (importSettings.ImportDebugOutput)
                    {
                        talveniaDataAccess.SendScLogToSupport(version, e.Error);
                    }

                    if (ShouldChangeImportDebugMode())
                    {
                        // The new value is the opposite of the clean-run test in
                        // ShouldChangeImportDebugMode: debug turns on when the import failed for a
                        // reason other than permissions, or when any import error was recorded.
                        var debugOutput = (!importData.HadPermissionError && !importData.Success) || ImportErrors.Any();
                        talveniaDataAccess.SetImportDebugMode(debugOutput);
                    }

                    // The empty string passed in is the starting message, and GetMessage may
                    // append the upload warning to it.
                    message = GetMessage(e, message);

                    if (e.Error == null && importData.Success)
                    {
                        shouldReimport = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text replaces the message, while shouldReimport keeps whatever
                // value it had reached.
                message = string.Format("Error handling completed import. EXCEPTION: {0}", ex);
            }
            finally
            {
                // Runs even after an exception above, so recorded permission failures are always
                // written, each as a DataReadFailure described by its area.
                if (this.PermissionErrors != null && PermissionErrors.Any())
                {
                    talveniaDataAccess.WriteSyncDataFailures(
                        this.PermissionErrors.Select(pe => new DataReadFailure{Description = pe.Area})
                        .ToList(),
                        this.datasetToSync.ImportDatasetID);
                }

                // Example: 3 import errors and 2 permission errors give 5; a null list counts as
                // 0.
                int errorsCount = (this.ImportErrors != null ? this.ImportErrors.Count : 0) + (this.PermissionErrors != null ? this.PermissionErrors.Count : 0);
                // Another session's lock is left alone.
                Exception unlockException = importSettings != null ? Unlock(shouldReimport, errorsCount, message) : null;
                // Succeeded needs both a successful import and an unlock that did not throw.
                this.Succeeded = shouldReimport && unlockException == null;
                this.ResultMessage = message;

                // When unlocking fails, its exception replaces the completed error and the result
                // is kept when there is one. Otherwise the error and the result are both cleared.
                e = new RunWorkerCompletedEventArgs(unlockException != null && e.Error == null && !e.Cancelled ? e.Result : null, unlockException, e.Cancelled);
                this.stopwatch.Stop();
            }

            // Raised with the rebuilt args, so handlers see the unlock exception as Error, not the
            // run's own error.
            base.OnRunWorkerCompleted(e);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch'all' here")]
        private Exception Unlock(bool success, int importErrorsCount, string message)
        {
            try
            {
                talveniaDataAccess.UnlockForImport(success, importErrorsCount, message);
                return null;
            }
            catch (Exception ex)
            {
                log.ScLogError(string.Format("Failed to perform initial 'UnlockForImport' - trying again with error state"), ex);

                try
                {
                    message = OnErrorWhenWorkerCompletes(ex);
                    talveniaDataAccess.UnlockForImport(false, importErrorsCount, message);                    
                }
                catch (Exception ex2)
                {
                    log.ScLogError(string.Format("Failed to perform final 'UnlockForImport'"), ex2);
                }

                return ex;
            }
        }

        /// <summary>
        /// Returns the run error's message when there is one. Otherwise it starts from the passed
        /// message and takes the first case that applies: the importer's result on failure, the
        /// first import error, or the missing-permissions list. The upload warning is then appended
        /// whenever UploaderLog recorded an exception.
        /// </summary>
        private string GetMessage(RunWorkerCompletedEventArgs e, string message)
        {
            if (e.Error != null)
            {
                return OnErrorWhenWorkerCompletes(e.Error);                
            }

            if (!importData.Success)
            {
                message = importData.ImportResult;
            }
            else if (this.ImportErrors.Any())
            {
                message = ImportErrors.First().Error;
            }
            else if (this.PermissionErrors.Any())
            {
                message = "SYMETRO user account does not have the necessary permissions to retrieve the details required. The user does not have the following permissions (NB. depending on the school import settings some might not actually be required ie. usually staff or preadmissions): "
                          + SYMETRODataInterface.ListMissingSYMETROPermissions() + ". ";
            }

            if (this.UploaderLog.UploadThrewException)
            {
                message += "A problem has occurred while uploading the changes. Please try again and if the problem persists contact Support.";
            }

            return message;
        }

        /// <summary>
        /// True when the setting matches the clean-run test and so must flip: a clean run with
        /// debug on turns it off, and a failed run with debug off turns it on. Cancelled runs never
        /// change it.
        /// </summary>
        private bool ShouldChangeImportDebugMode()
        {
            return !importData.Cancelled
                && ((importData.HadPermissionError || importData.Success) && !ImportErrors.Any()) == importSettings.ImportDebugOutput;
        }

        private void UploadImportStatistics(List<ImportAreaStatistics> importStatistics)
        {
            // Maps each statistic to the gateway model and uploads them all in one call.
            talveniaDataAccess.UploadImportStatistics(importStatistics.Select(ToSyncGatewayModel).ToList());
        }

        private static Talvenia.MIS.SyncGateway.ImportStatistics ToSyncGatewayModel(ImportAreaStatistics s)
        {
            return new Talvenia.MIS.SyncGateway.ImportStatistics
            {
                ImportArea = s.ImportArea,
                ActionsToTake = s.ActionsToTake,
                Finished = s.Finished,
                ShouldImport = s.ShouldImport,
                Start = s.Start,
                Success = s.Success,
                TimeTakenForSYMETROData = s.TimeTakenForSYMETROData,
                TimeTakenForTalveniaData = s.TimeTakenForTalveniaData
            };
        }

        /// <summary>
        /// Turns an exception into a user-facing message and logs it: a permissions error lists the
        /// missing permissions, a FaultException gets a generic communication message, and anything
        /// else gets its full ToString.
        /// </summary>
        private string OnErrorWhenWorkerCompletes(Exception ex)
        {
            if (ex == null)
            {
                throw new ArgumentNullException("ex");
            }

            string message;
            if (ex.IsSYMETROPermissionsError())
            {
                message =
                    "SYMETRO user account does not have the necessary permissions to retrieve the details required. The user does not have the following permissions (NB. depending on the school import settings some might not actually be required ie. usually staff or preadmissions): "
                    +
                    SYMETRODataInterface.ListMissingSYMETROPermissions();
            }
            else if (ex is FaultException)
            {
                message = "A communication malfunction has occurred. Please try again and if the problem persists contact Support.";
            }
            else
            {
                message = ex.ToString();
            }

            log.ScLogError(message, ex);
            return message;
        }
    }
}
