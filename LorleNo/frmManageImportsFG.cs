using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using LorleNo.Processes.DataSampler;
using LorleNo.SYMETROLinking;
using Talvenia.General;
using Talvenia.MIS;
using Talvenia.MIS.SyncGateway;
using Talvenia.SYMETROLinking;

namespace LorleNo
{
    /// <summary>
    /// Manage imports: "Import now" runs the MIS import (Talvenia.MIS ImportSyncWorker) for the signed-in session with the SYMETRO
    /// credentials the SYMETRO link gives (stored, or asked for) and shows its progress and result; "Validate data" runs
    /// the data sampler (Processes.DataSampler.Handler), whose samples go to the server.
    /// </summary>
    public class frmManageImportsFG : Form
    {
        private readonly UserVariables mUV;
        private readonly Button cmdImportNow = new Button { Name = "cmdImportNow", Text = "Import now" };
        private readonly Button cmdValidateData = new Button { Name = "cmdValidateData", Text = "Validate data" };
        private readonly ListBox lstProgress = new ListBox { Name = "lstProgress", IntegralHeight = false };
        private readonly Label lblResult = new Label { Name = "lblResult", AutoSize = false };

        public frmManageImportsFG(UserVariables userVariables)
        {
            mUV = userVariables;
            Name = "frmManageImportsFG";
            Text = SystemRes.SystemCaption + " - Manage imports";
            ClientSize = new Size(520, 330);
            cmdImportNow.SetBounds(20, 20, 120, 28);
            cmdValidateData.SetBounds(150, 20, 120, 28);
            lstProgress.SetBounds(20, 60, 480, 200);
            lblResult.SetBounds(20, 270, 480, 50);
            cmdImportNow.Click += (sender, e) => ImportNow();
            cmdValidateData.Click += (sender, e) => ValidateData();
            Controls.AddRange(new Control[] { cmdImportNow, cmdValidateData, lstProgress, lblResult });
        }

        /// <summary>The import run by "Import now" (null before).</summary>
        public ImportSyncWorker ImportWorker { get; private set; }

        /// <summary>The data sampler run by "Validate data" (null before).</summary>
        public Handler Sampler { get; private set; }

        /// <summary>
        /// The SyncGateway address from the program's settings passes when it uses https or is a local (loopback) address.
        /// </summary>
        public static bool CheckGatewayUrlSsl()
        {
            return CheckGatewayUrlSsl(SystemRes.SyncGatewayUrl);
        }

        public static bool CheckGatewayUrlSsl(string gatewayUrl)
        {
            Uri url;
            return Uri.TryCreate(gatewayUrl, UriKind.Absolute, out url) && (url.Scheme == Uri.UriSchemeHttps || url.IsLoopback);
        }

        /// <summary>The SYMETRO link for the credentials and signature; false (and the reason shown) when it can't be made.</summary>
        private bool LinkToSymetro(out int signature)
        {
            signature = -1;
            if (!CheckGatewayUrlSsl())
            {
                lblResult.Text = "The synchronisation address must use https: " + SystemRes.SyncGatewayUrl;
                return false;
            }

            if (!ImportData.SetUpSYMETROLink(mUV, ref signature, this))
            {
                lblResult.Text = "Talvenia could not connect to SYMETRO.";
                return false;
            }

            return true;
        }

        private void ImportNow()
        {
            int signature;
            if (!LinkToSymetro(out signature)) return;

            lstProgress.Items.Clear();
            lblResult.Text = "Importing...";
            cmdImportNow.Enabled = cmdValidateData.Enabled = false;
            ImportWorker = new ImportSyncWorker(SystemRes.SyncGatewayUrl, mUV.DisableKeepAlives, FileSharing.SYMETROPath,
                new Credentials { Username = mUV.Credential.UserName, MemorableData = mUV.Credential.MemorableData, SessionID = mUV.Credential.SessionID },
                mUV.SYMETROCredentials.Username, mUV.SYMETROCredentials.Password, signature, SystemRes.SystemVersion);
            ImportWorker.ProgressChanged += (sender, e) => lstProgress.Items.Add(e.UserState);
            ImportWorker.RunWorkerCompleted += (sender, e) =>
            {
                lblResult.Text = ImportWorker.Succeeded ? "The import completed in " + ImportWorker.Elapsed.ToString(@"mm\:ss") + "." : "The import failed: " + ImportWorker.ResultMessage;
                cmdImportNow.Enabled = cmdValidateData.Enabled = true;
            };
            // The worker's progress and end reach this window's thread through its context, each run with none: its end
            // (ImportSyncWorker.OnRunWorkerCompleted) makes synchronous SyncGateway calls, and under Mono such a call made
            // with the window's context posts part of its own work back to this thread, which waits for it for good.
            SynchronizationContext windowContext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new ContextFreePost(windowContext));
            ImportWorker.RunWorkerAsync();
            SynchronizationContext.SetSynchronizationContext(windowContext);
        }

        private void ValidateData()
        {
            int signature;
            if (!LinkToSymetro(out signature)) return;

            Sampler = new Handler();
            Sampler.RunSampler(mUV, signature);
            if (Sampler.DataSamplerWorker == null) return;

            lstProgress.Items.Clear();
            cmdImportNow.Enabled = cmdValidateData.Enabled = false;
            Sampler.DataSamplerWorker.ProgressChanged += (sender, e) => lstProgress.Items.Add(e.UserState);
            Sampler.DataSamplerWorker.RunWorkerCompleted += (sender, e) =>
            {
                lblResult.Text = "Data validation finished.";
                cmdImportNow.Enabled = cmdValidateData.Enabled = true;
            };
        }

        /// <summary>Posts through the window's context and runs each callback there with no synchronization context.</summary>
        private sealed class ContextFreePost : SynchronizationContext
        {
            private readonly SynchronizationContext windowContext;

            public ContextFreePost(SynchronizationContext windowContext)
            {
                this.windowContext = windowContext;
            }

            public override void Post(SendOrPostCallback callback, object state)
            {
                windowContext.Post(posted =>
                {
                    SynchronizationContext current = Current;
                    SetSynchronizationContext(null);
                    try
                    {
                        callback(posted);
                    }
                    finally
                    {
                        SetSynchronizationContext(current);
                    }
                }, state);
            }
        }
    }
}
