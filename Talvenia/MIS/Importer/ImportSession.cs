/*
 * Holds the shared state of one import run: settings, target dataset, batch size, OLR flag, error
 * lists and uploader log, plus the cancellation source and parallel options that areas pass to
 * their work. Create sets every property; only PermissionErrors and UploaderLog stay publicly
 * settable afterwards.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Importer
{
    public class ImportSession : IImportSession
    {
        public CancellationTokenSource CancellationTokenSource { get; private set; }

        public ParallelOptions Options { get; private set; }

        public ImportSettings ImportSettings { get; private set; }

        public long ImportDatasetId { get; private set; }

        public int UploaderBatchSize { get; private set; }

        public bool IsOlrEnabled { get; private set; }

        /// <summary>
        /// Create stores the caller's own lists, so errors added during the import are visible to
        /// the caller afterwards.
        /// </summary>
        public List<ImportError> ImportErrors { get; private set; }

        public List<PermissionError> PermissionErrors { get; set; }

        public UploaderLog UploaderLog { get; set; }

        public static IImportSession Create(ImportSettings settings, long importDatasetId, int uploaderBatchSize, int maxThreadCount, bool isOlrEnabled, List<ImportError> errors, List<PermissionError> permissionErrors, UploaderLog uploaderLog)
        {
            var cancellationTokenSource = new CancellationTokenSource();
            // Options reuses the source's token, so cancelling CancellationTokenSource cancels
            // work started with Options; maxThreadCount 1 allows one task at a time, and
            // ParallelOptions rejects 0.
            return new ImportSession
            {
                CancellationTokenSource = cancellationTokenSource,
                Options = new ParallelOptions { MaxDegreeOfParallelism = maxThreadCount, CancellationToken = cancellationTokenSource.Token },
                ImportSettings = settings,
                ImportDatasetId = importDatasetId,
                UploaderBatchSize = uploaderBatchSize,
                ImportErrors = errors,
                IsOlrEnabled = isOlrEnabled,
                PermissionErrors = permissionErrors,
                UploaderLog = uploaderLog
            };
        }
    }
}
