namespace Talvenia.MIS.Importer.DataAccess
{
    using Talvenia.MIS.SyncGateway;

    /// <summary>
    /// The ImporterDataAccess interface.
    /// </summary>
    public interface IImporterDataAccess
    {
        /// <summary>
        /// Looks up the gateway credentials for a user name. The other members lock an import and
        /// fetch its settings, request a synchronisation, and unlock with the error count and a
        /// success flag.
        /// </summary>
        Credentials GetValidCrendentials(string userName);

        /// <summary>
        /// Request the synchronisation gateway to queue import of data for the MIS component whose credentials were provided.
        /// </summary>
        /// <param name="credentials">
        /// The MIS component credentials.
        /// </param>
        void RequestMISSynchronisation(Credentials credentials);

        /// <summary>
        /// The unlock for import.
        /// </summary>
        /// <param name="credentials">
        /// The credentials.
        /// </param>
        /// <param name="importErrorsCount">
        /// The import Errors Count.
        /// </param>
        /// <param name="empty">
        /// The empty.
        /// </param>
        /// <param name="isSuccess">
        /// The is Success.
        /// </param>
        void UnlockForImport(Credentials credentials, int importErrorsCount, string empty, bool isSuccess);

        /// <summary>
        /// The lock for import and get settings.
        /// </summary>
        /// <param name="credentials">
        /// The credentials.
        /// </param>
        void LockForImportAndGetSettings(Credentials credentials);
    }
}
