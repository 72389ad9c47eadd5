using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using BravoNix.Entities;
using LorleNo.Screens.Login;
using Talvenia.DesktopSecurity.Login.Models;
using Talvenia.General;
using Talvenia.MIS;
using Talvenia.MIS.SyncGateway;
using Talvenia.Security;
using Talvenia.SYMETROLinking;

namespace LorleNo
{
    public static class Program
    {
        /// <summary>
        /// The main window's menu: a row with ParentId 0 is a heading, the rows under it open the form named by ScreenFormName.
        /// </summary>
        public static readonly List<MenuData> MenuRows = new List<MenuData>
        {
            new MenuData { ParentId = 0, ItemId = 70, Description = "&Members", SortOrder = 70 },
            new MenuData { ParentId = 70, ItemId = 71, Description = "Import members and groups from a CSV file", ScreenFormName = "frmImportFromSIMSorCSV", SortOrder = 1 },
            new MenuData { ParentId = 0, ItemId = 75, Description = "&Replies", SortOrder = 75 },
            new MenuData { ParentId = 75, ItemId = 76, Description = "Inbound replies", ScreenFormName = "frmInboundMessages", SortOrder = 1 },
            new MenuData { ParentId = 0, ItemId = 80, Description = "MI&S", SortOrder = 80 },
            new MenuData { ParentId = 80, ItemId = 81, Description = "Manage imports", ScreenFormName = "frmManageImportsFG", SortOrder = 1 },
            new MenuData { ParentId = 0, ItemId = 85, Description = "&Online Reporting", SortOrder = 85 },
            new MenuData { ParentId = 85, ItemId = 86, Description = "Online reporting settings", ScreenFormName = "FrmReportingSettings", SortOrder = 1 },
        };

        /// <summary>
        /// Talvenia.exe: the sign-in screen, then the main window.
        /// Talvenia.exe &lt;user&gt; &lt;memorable&gt; &lt;sessionId&gt; (the BravoNix plug-in's launch): straight to the main window
        /// when the server knows that session.
        /// Talvenia.exe /scheduler &lt;user&gt; &lt;password&gt; &lt;memorable&gt; &lt;symetroUser&gt; &lt;symetroPassword&gt;: the unattended MIS import.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // The scheduled import opens no window, so it runs before anything needs a display.
            if (args.CheckIfLaunchedInScheduledMode())
            {
                return RunScheduledImport(args, new UserVariables());
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            UserVariables userVariables = new UserVariables();

            if (!StartSessionFromArguments(args, userVariables))
            {
                using (frmSignIn signIn = new frmSignIn(userVariables))
                {
                    if (signIn.ShowDialog() != DialogResult.OK) return 1;
                }
            }

            userVariables.Dashboard = new frmDashboard(MenuRows, userVariables);
            Application.Run(userVariables.Dashboard);
            return 0;
        }

        /// <summary>
        /// Talvenia.exe /scheduler &lt;user&gt; &lt;password&gt; &lt;memorable&gt; &lt;symetroUser&gt; &lt;symetroPassword&gt;: signs in as the
        /// sign-in screen does, runs the MIS import (Talvenia.MIS ImportSyncWorker) to completion with no window and logs the result.
        /// Returns 0 when the import succeeded, 1 when it failed, 2 when the sign-in was refused.
        /// </summary>
        public static int RunScheduledImport(string[] args, UserVariables userVariables)
        {
            try
            {
                LoginCredential talvenia = args.CaptureTalveniaCredentials();
                TalveniaIdentityClaim claim = new TalveniaIdentityClaim(talvenia.UserName, talvenia.Password, talvenia.MemorableData);
                LoginResult signIn = LoginServiceDataContext.SignIn(userVariables, claim);
                if (signIn != LoginResult.Success)
                {
                    ErrorHandling.fWriteErrorLog("Scheduled import: the sign-in of " + claim.Username + " was refused (" + signIn + ")");
                    Console.Error.WriteLine("Scheduled import: the sign-in of " + claim.Username + " was refused (" + signIn + ")");
                    return 2;
                }

                userVariables.SYMETROCredentials = args.CaptureSymetroCredentials();

                ImportSyncWorker worker = new ImportSyncWorker(SystemRes.SyncGatewayUrl, userVariables.DisableKeepAlives, FileSharing.SYMETROPath,
                    new Credentials { Username = userVariables.Credential.UserName, MemorableData = userVariables.Credential.MemorableData, SessionID = userVariables.Credential.SessionID },
                    userVariables.SYMETROCredentials.Username, userVariables.SYMETROCredentials.Password, null, SystemRes.SystemVersion);
                using (ManualResetEvent completed = new ManualResetEvent(false))
                {
                    worker.ProgressChanged += (sender, e) => Console.WriteLine(e.UserState);
                    worker.RunWorkerCompleted += (sender, e) => completed.Set();
                    worker.RunWorkerAsync();
                    completed.WaitOne();
                }

                string result = "Scheduled import " + (worker.Succeeded ? "succeeded" : "failed") + " in " + worker.Elapsed + (string.IsNullOrEmpty(worker.ResultMessage) ? "" : ": " + worker.ResultMessage);
                if (worker.Succeeded) ErrorHandling.fWriteInfoLog(result); else ErrorHandling.fWriteErrorLog(result);
                Console.WriteLine(result);
                return worker.Succeeded ? 0 : 1;
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog("Scheduled import failed: " + ex);
                Console.Error.WriteLine("Scheduled import failed: " + ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// With the arguments &lt;user&gt; &lt;memorable&gt; &lt;sessionId&gt;, takes on that session if the server knows it.
        /// </summary>
        public static bool StartSessionFromArguments(string[] args, UserVariables userVariables)
        {
            int sessionId;
            if (args.Length != 3 || !int.TryParse(args[2], out sessionId)) return false;
            try
            {
                userVariables.StartSession(new SessionCredential(args[0], args[1], sessionId));
                return true;
            }
            catch (Exception ex) when (ex is SoapException || ex is WebException)
            {
                ErrorHandling.fWriteErrorLog("Launch with session " + sessionId + ": " + ex.Message);
                return false;
            }
        }
    }
}
