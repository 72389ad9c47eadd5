using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Importer
{
    /// <summary>
    /// Holds the state shared by one import run. It includes the cancellation source and parallel
    /// options used by the import tasks, the dataset ID, the upload batch size, and the error lists
    /// collected while reading from the MIS.
    /// </summary>
    public interface IImportSession
    {
        /// <summary>
        /// Gets the cancellation token source to allow cancellation of long running import tasks.
        /// </summary>
        CancellationTokenSource CancellationTokenSource { get; }

        /// <summary>
        /// Gets the parallel options to use for parallelizing tasks.
        /// </summary>
        ParallelOptions Options { get; }

        /// <summary>
        /// Gets the data updates that must be uploaded to the Synchronisation Gateway as part of the current import.
        /// </summary>
        ImportSettings ImportSettings { get; }

        /// <summary>
        /// Gets the new ID for the import dataset.
        /// </summary>
        long ImportDatasetId { get; }

        /// <summary>
        /// Gets the number of items the UploadManager writes to the SynchronisationGateway in one call
        /// </summary>
        int UploaderBatchSize { get; }

        /// <summary>
        /// Gets a boolean which identifies whether Student Online Registration is enabled.
        /// </summary>
        bool IsOlrEnabled { get; }

        /// <summary>
        /// Gets the errors the Importer has come across whilst importing data from the MIS.
        /// </summary>
        List<ImportError> ImportErrors { get; }

        /// <summary>
        /// Gets the list of MIS modules the credentials provided for importing do not have access to.
        /// </summary>
        List<PermissionError> PermissionErrors { get; }

        /// <summary>
        /// Gets the UploaderLog.
        /// </summary>
        UploaderLog UploaderLog { get; }
    }
}
