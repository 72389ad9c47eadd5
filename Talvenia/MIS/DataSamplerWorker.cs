namespace Talvenia.MIS
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.Xml;
    using Talvenia.General;

    using Talvenia.MIS.Entities.DataSampler;
    using Talvenia.MIS.ExtensionMethods;
    using Talvenia.MIS.Queries;
    using Talvenia.MIS.SyncGateway;
    using Talvenia.SYMETROLinking;

    /// <summary>
    /// This background worker checks whether the data sampler function needs to be run and if so then extracts data from the MIS and uploads the resulting data to
    /// the Synchronisation Gateway.
    /// </summary>
    public class DataSamplerWorker : BackgroundWorker
    {
        /// <summary>
        /// True when the gateway address is the loopback host or the fixed gateway address. It
        /// selects the binding's security mode.
        /// </summary>
        private readonly bool isLocal;

        /// <summary>
        /// The credentials of the selected MIS user.
        /// </summary>
        private readonly Credentials credentials;

        private readonly SYMETROCredentials symetroCredentials;

        private readonly int? symetroSignature;

        /// <summary>
        /// The current status of the application.
        /// </summary>
        private string status = "Idle";

        /// <summary>
        /// Path to the SYMETRO .Net installation directory.
        /// </summary>
        private string symetroPath = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSamplerWorker"/> class.
        /// </summary>
        /// <param name="syncGatewayAddress">
        /// The Synchronisation Gateway Address.
        /// </param>
        /// <param name="disableKeepAlive">
        /// Disable keep alive
        /// </param>
        /// <param name="symetroPath">
        /// The SYMETRO .Net directory.
        /// </param>
        /// <param name="credentials">
        /// The <see cref="Credentials"/> of the MIS user to import data for.
        /// </param>
        /// <param name="symetroCredentials">
        /// The <see cref="Talvenia.SYMETROLinking.SYMETROCredentials"/> .
        /// </param>
        /// <param name="symetroSignature">
        /// The SYMETRO signature for the account.
        /// </param>
        public DataSamplerWorker(string syncGatewayAddress, bool disableKeepAlive, string symetroPath, Credentials credentials, SYMETROCredentials symetroCredentials, int? symetroSignature)
        {
            if (symetroPath == null)
            {
                // Only null is rejected here. The SYMETROPath setter also rejects a directory that
                // does not exist.
                throw new ArgumentNullException("symetroPath");
            }

            // Determine whether the SyncGateway address refers to the loop back host address
            this.isLocal = new Uri(syncGatewayAddress).IsLoopback || syncGatewayAddress == "http://sync-service.example/SyncGateway.svc";

            // Enable progress reporting to inform the user of the importer's status.
            this.WorkerReportsProgress = true;

            // Set supports cancellation to true so that when all work items are cancelled the DataContractException is not thrown by the .Net framework.
            this.WorkerSupportsCancellation = true;

            // Set properties
            this.SYMETROPath = symetroPath;
            this.credentials = credentials;
            this.symetroCredentials = symetroCredentials;
            this.symetroSignature = symetroSignature;

            // The binding must be built after isLocal is assigned, because
            // GetDataSamplerGatewayBinding reads it.
            this.DataSamplerGateway = new SyncGatewayClient(this.GetDataSamplerGatewayBinding(disableKeepAlive), new EndpointAddress(syncGatewayAddress));

            // Set the max item in object graph to the max 32Bit value (as suggested here: http://stackoverflow.com/questions/8504681/wcf-maximum-items-in-a-dictionary/8934825#8934825)
            // Mono's WCF adds the serializer behaviour only when the channel opens, so it is added here when missing.
            foreach (var operationBehavior in this.DataSamplerGateway.Endpoint.Contract.Operations.Select(od => od.Behaviors.Find<DataContractSerializerOperationBehavior>() ?? AddSerializerBehavior(od)))
            {
                // Lifts the serializer's per-message object count to the 32-bit maximum so large
                // sample lists fit in one call.
                operationBehavior.MaxItemsInObjectGraph = int.MaxValue;
            }
        }

        private static DataContractSerializerOperationBehavior AddSerializerBehavior(OperationDescription operation)
        {
            var behavior = new DataContractSerializerOperationBehavior(operation);
            operation.Behaviors.Add(behavior);
            return behavior;
        }

        /// <summary>
        /// Gets or sets the SyncGateway
        /// </summary>
        private SyncGatewayClient DataSamplerGateway { get; set; }

        /// <summary>
        /// Gets or sets the SYMETRO directory for the user
        /// </summary>
        private string SYMETROPath
        {
            get
            {
                return this.symetroPath;
            }

            set
            {
                // The constructor assigns this property, so a missing directory stops construction
                // before any work starts.
                if (!Directory.Exists(value))
                {
                    throw new DirectoryNotFoundException(string.Format("The SYMETRO path: {0} does not exist.", value));
                }

                this.symetroPath = value;
            }
        }

        /// <summary>
        /// Sets the BackgroundWorker's current progress (used to update the console with the current process the background worker is running).
        /// </summary>
        private string Status
        {
            set
            {
                // Repeated values are ignored, so the same status string is reported only once in
                // a row.
                if (this.status == value)
                {
                    return;
                }

                this.status = value;
                // The percentage is always 0. Only the status text carries information.
                this.ReportProgress(0, this.status);
            }
        }

        /// <summary>
        /// The on do work.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Every failure, including opening the channel, is logged and swallowed here. The run
            // therefore completes without an error in RunWorkerCompletedEventArgs.
            try
            {
                this.DataSamplerGateway.Open();

                // Ensure that the SYMETROPath has been set
                if (string.IsNullOrEmpty(this.SYMETROPath))
                {
                    throw new InvalidOperationException("SYMETRO path has not been set.");
                }

                // Send a request to the sync gateway to lock the logging table and get a boolean indicating whether to run the data sampler
                this.Status = "Check whether to run data validation";
                // The gateway decides whether a sample is due. A false result ends the run at Idle
                // with nothing uploaded.
                if (!this.GetWhetherToRunSampler())
                {
                    this.Status = "Idle";

                    // If we receive a false then return as no further action is needed
                    return;
                }

                this.Status = "Validating data";

                List<Sample> samples = GetSampleDataFromMis();

                this.Status = "Uploading validation result";

                // The upload happens only after every data area has been sampled, so one call
                // carries all the samples.
                this.UploadDataValidationResults(samples);

                this.Status = "Idle";
            }

            // This should capture all curruptions of the Symetro database
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog("Data validation checking: " + ex, null);
            }
        }

        /// <summary>
        /// The on run worker completed.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            base.OnRunWorkerCompleted(e);
            // The base handler runs first, so completion subscribers are notified before the
            // channel is closed.
            try
            {
                this.DataSamplerGateway.Close();
            }
            catch (CommunicationException)
            {
                this.DataSamplerGateway.Abort();
            }
            catch (TimeoutException)
            {
                this.DataSamplerGateway.Abort();
            }
        }

        /// <summary>
        /// Gets a binding suitable for the DataSamplerGateway WCF client
        /// </summary>
        /// <returns>WSHttpBinding.</returns>
        private Binding GetDataSamplerGatewayBinding(bool disableKeepAlive)
        {
            var wsBinding = new WSHttpBinding();

            // Set security mode depending on local test or production
            if (!this.isLocal)
            {
                // Non-local gateways use HTTPS transport security. No HTTP client credential is
                // sent; the caller is identified by the Credentials argument of each operation.
                wsBinding.Security.Mode = SecurityMode.Transport;
                wsBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            }
            else
            {
                wsBinding.Security.Mode = SecurityMode.None;
            }

            // Set timeouts to 20 minutes
            wsBinding.ReceiveTimeout = new TimeSpan(0, 20, 0);
            // Both directions allow 20 minutes, which leaves room for long sampling uploads.
            wsBinding.SendTimeout = new TimeSpan(0, 20, 0);

            wsBinding.BypassProxyOnLocal = false;
            wsBinding.TransactionFlow = false;
            wsBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            // Buffer and message limits are set just below int.MaxValue so large result messages
            // are not rejected.
            wsBinding.MaxBufferPoolSize = 2147483646;
            wsBinding.MaxReceivedMessageSize = 2147483646;
            wsBinding.MessageEncoding = WSMessageEncoding.Text;
            wsBinding.TextEncoding = System.Text.Encoding.UTF8;
            wsBinding.AllowCookies = false;
            // The reader quotas are raised to the same value so deep or long XML in replies is
            // accepted.
            wsBinding.ReaderQuotas = new XmlDictionaryReaderQuotas()
            {
                MaxArrayLength = 2147483646,
                MaxBytesPerRead = 2147483646,
                MaxDepth = 2147483646,
                MaxNameTableCharCount = 2147483646,
                MaxStringContentLength = 2147483646
            };

            // Always use the proxy if there is one.
            wsBinding.UseDefaultWebProxy = true;

            if (!disableKeepAlive)
            {
                // With keep-alive allowed, the plain WSHttpBinding is used unchanged.
                return wsBinding;
            }

            // Keep-alive can only be switched off on the HTTP transport element, so the binding is
            // wrapped in a CustomBinding to reach it.
            var customBinding = new CustomBinding(wsBinding);
            customBinding.Elements.Find<HttpTransportBindingElement>().KeepAliveEnabled = false;

            return customBinding;
        }

        /// <summary>
        /// The get whether to run sampler.
        /// </summary>
        /// <returns>
        /// The whether to run sampler
        /// </returns>
        private bool GetWhetherToRunSampler()
        {
            return this.DataSamplerGateway.CheckWhetherToRunDataSampler(this.credentials);
        }

        /// <summary>
        /// Upload the validation results to the server
        /// </summary>
        /// <param name="samples">The validation results</param>
        private void UploadDataValidationResults(List<Sample> samples)
        {
            // An empty sample list results in no gateway call at all.
            if (samples.Count > 0)
            {
                this.DataSamplerGateway.UploadDataSamplerResult(this.credentials, samples);
            }
        }

        /// <summary>
        /// Performs the data validation on the MIS data and returns the data to upload
        /// </summary>
        /// <returns>List of data to upload</returns>
        private List<Sample> GetSampleDataFromMis()
        {
            // Each data area below is sampled in its own try block, so a failing area is logged
            // and the rest still contribute samples.
            var rtnSamples = new List<Sample>();

            // Log in to the MIS
            SymetroToTalvenia.Current.Login(this.symetroPath, this.symetroCredentials.Username, this.symetroCredentials.Password, this.symetroSignature);

            // Get all of the students for each year group
            IList<StudentYear> studentsForEachYearGroup = new GetStudentForEachYearGroupQuery().Execute();

            // Produce a special populated-check over students from each year
            try
            {
                rtnSamples.AddRange(studentsForEachYearGroup.GetBehaviourSample());
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(
                    string.Format("An error occurred whilst checking this data area: {0}", ex),
                    null);
            }

            try
            {
                rtnSamples.AddRange(studentsForEachYearGroup.GetAchievementSample());
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(
                    string.Format("An error occurred whilst checking this data area: {0}", ex),
                    null);
            }

            try
            {
                rtnSamples.AddRange(studentsForEachYearGroup.GetProfileAndAmReportSample());
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(
                    string.Format("An error occurred whilst checking this data area: {0}", ex),
                    null);
            }

            try
            {
                rtnSamples.AddRange(studentsForEachYearGroup.GetAssessmentDataSample());
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(
                    string.Format("An error occurred whilst checking this data area: {0}", ex),
                    null);
            }

            try
            {
                var credentials = new SymetroCredentials
                {
                    SymetroPath = this.symetroPath,
                    SymetroUser = this.symetroCredentials.Username,
                    SymetroPassword = this.symetroCredentials.Password,
                    SymetroSignature = this.symetroSignature
                };

                // The dinner money sampler takes its own credentials object, built from the same
                // path, user, password and signature used for the login.
                rtnSamples.AddRange(studentsForEachYearGroup.GetDinnerMoneySample(credentials));
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(
                    string.Format("An error occurred whilst checking this data area: {0}", ex),
                    null);
            }

            try
            {
                rtnSamples.AddRange(studentsForEachYearGroup.GetDetentionDataSample());
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(
                    string.Format("An error occurred whilst checking this data area: {0}", ex),
                    null);
            }

            try
            {
                rtnSamples.AddRange(studentsForEachYearGroup.GetCurriculumTimetableSampleData());
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(
                    string.Format("An error occurred whilst checking this data area: {0}", ex),
                    null);
            }

            try
            {
                rtnSamples.AddRange(studentsForEachYearGroup.GetExamTimetableSampleData());
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(
                    string.Format("An error occurred whilst checking this data area: {0}", ex),
                    null);
            }

            // Return
            return rtnSamples;
        }
    }
}
