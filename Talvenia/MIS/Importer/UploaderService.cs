/*
 * Drains sync actions from the import's blocking collection and uploads them to the import dataset
 * in batches of UploaderBatchSize. Start keeps one working list, flushes it through UploadQueue
 * whenever it fills, flushes the remainder once the collection is complete or the session is
 * cancelled, then sends FSM transitional protection statuses for the selected members. UploadQueue
 * strips null actions, uploads, and always empties the list it is given; failures are logged and
 * flagged on the session rather than rethrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.Importer.DataAccess;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Importer
{
    public class UploaderService
    {
        private readonly IImportSession importSession;
        private readonly ITalveniaDataAccess talveniaDataAccess;
        private readonly ILog log;
        /// <summary>
        /// Running total reset by each Start and raised only by successful batches, so failed and
        /// removed null actions are not counted.
        /// </summary>
        private int count;

        public UploaderService(IImportSession importSession, ITalveniaDataAccess talveniaDataAccess, ILog log)
        {
            this.importSession = importSession;
            this.talveniaDataAccess = talveniaDataAccess;
            this.log = log;
        }

        public void Start(ImportData importData)
        {
            count = 0;
            var workingQueue = new List<SyncAction>();
            // IsCompleted turns true only after adding has been marked complete and every item has
            // been taken.
            while (!importSession.CancellationTokenSource.IsCancellationRequested && !importData.SyncActions.IsCompleted)
            {
                try
                {
                    SyncAction syncAction;
                    // A timeout of -1 waits with no limit; the call returns false when the
                    // collection completes empty and throws OperationCanceledException when the
                    // token fires. With a batch size of 50 and 120 actions, two batches of 50 go
                    // up inside the loop and the last 20 after it.
                    if (importData.SyncActions.TryTake(out syncAction, -1, importSession.CancellationTokenSource.Token))
                    {
                        workingQueue.Add(syncAction);

                        // If we've accumulated enough actions to upload, do it now
                        if (workingQueue.Count >= importSession.UploaderBatchSize)
                            UploadQueue(workingQueue);
                    }
                }
                catch (OperationCanceledException)
                {
                    // This is expected to happen when CancellationToken is accessed
                }
            }

            // Even after cancellation, the partial batch and the FSM statuses below are still
            // uploaded.
            if (importSession.CancellationTokenSource.IsCancellationRequested)
                log.ScLogInfo(string.Format("Cancelled. {0} sync actions made to talvenia", count));

            // Upload the final queue
            UploadQueue(workingQueue);

            // Transitional protection statuses are uploaded separately
            UploadFSMTransitionStatuses(importData.SymetroSelectedMembers);

            log.ScLogInfo(string.Format("{0} sync actions made to talvenia", count));
        }

        private void UploadFSMTransitionStatuses(List<Member> members)
        {
            talveniaDataAccess.UpdateFSMTransitionalProtectionStatuses(members);
        }

        /// <summary>
        /// This method executes the queue (of waiting work) and sends it to the import dataset. Errors are logged and the queue is always cleared.
        /// </summary>
        public void UploadQueue(List<SyncAction> queue)
        {
            try
            {
                CheckQueueForErrors(queue);

                if (importSession.ImportSettings.ImportDebugOutput)
                    log.ScLogInfo(string.Format("UploaderService: Uploading batch of {0} sync actions", queue.Count()));

                talveniaDataAccess.UploadSyncActions(queue, importSession.ImportDatasetId);
                // Add the count of sync actions in the queue to the total for this upload
                count += queue.Count;
            }
            catch (Exception ex)
            {
                importSession.UploaderLog.UploadThrewException = true;
                // With one action per batch the failing action itself can be named; larger batches
                // are summarised by entity type instead.
                if (importSession.UploaderBatchSize == 1)
                {
                    log.ScLogError(string.Format("UploaderService: Error uploading sync action {0}", queue.First()), ex);    
                }
                else
                {
                    log.ScLogError(string.Format("UploaderService: Error uploading batch of {0} sync actions.", queue.Count()), ex);
                    foreach (var type in queue.Select(x => x.Entity.GetType()).Distinct())
                    {
                        log.ScLogError(string.Format("UploaderService: Batch contained {0} entities of type {1}", queue.Count(x => x.Entity.GetType() == type), type.Name));
                    }
                    
                }
            }
            finally
            {
                // Clearing in finally lets Start reuse the same list whether the upload succeeded
                // or failed.
                queue.Clear();
            }
        }

        private void CheckQueueForErrors(List<SyncAction> queue)
        {
            // Removes null actions and actions without an entity before anything is uploaded or
            // counted.
            var nullsRemoved = queue.RemoveAll(sa => sa == null || sa.Entity == null);
            if (nullsRemoved > 0)
                log.ScLogWarn(string.Format("There are {0} null entities in the sync actions", nullsRemoved));
        }
        
    }
}
