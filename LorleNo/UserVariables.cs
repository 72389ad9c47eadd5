using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LorleNo.WebServices;
using Talvenia.FileHandling;
using Talvenia.General;
using Talvenia.Security;
using Talvenia.SYMETROLinking;

namespace LorleNo
{
    /// <summary>
    /// What the program's screens and workers share (passed to them as mUV): the program's settings (Talvenia.config),
    /// the Talvenia web services, the signed-in session, the SYMETRO credentials, the main window and status messages.
    /// </summary>
    public partial class UserVariables
    {
        private Form statusMessage;

        public UserVariables() : this(AppDomain.CurrentDomain.BaseDirectory)
        {
        }

        public UserVariables(string settingsDirectory)
        {
            appSettings = new AppSettingsManager(settingsDirectory, "Talvenia.config");
            wsSCMManagement = new wsSCMManagement(appSettings.GetValue("wsSCMManagementUrl"));
            wsMessageHandling = new wsMessageHandling(appSettings.GetValue("wsMessageHandlingUrl"));
            wsSystemSecurity = new wsSystemSecurity(appSettings.GetValue("wsSystemSecurityUrl"));
            DisableKeepAlives = appSettings.GetValue("DisableKeepAlives") == "1";
            DebugPath = appSettings.GetValue("DebugPath");
            int priority;
            LowestContactPriorityToImport = int.TryParse(appSettings.GetValue("LowestContactPriorityToImport"), out priority) ? priority : 1;
            UserProfileDirectoryPath = SystemRes.UserProfileDirectoryPath;
            SymetroCredentialsPersistUtility = new SymetroCredentialsPersistUtility(Path.Combine(UserProfileDirectoryPath, "SYMETROCredentials.dat"));
        }

        /// <summary>The program's settings (Talvenia.config in the program's folder).</summary>
        public AppSettingsManager appSettings { get; private set; }

        public wsSCMManagement wsSCMManagement { get; set; }
        public wsMessageHandling wsMessageHandling { get; set; }
        public wsSystemSecurity wsSystemSecurity { get; set; }
        public SCSerialization SCSerialization { get; } = new SCSerialization();

        /// <summary>The main window, owner of the program's dialogs.</summary>
        public frmDashboard Dashboard { get; set; }

        /// <summary>The signed-in session (user name, session id, memorable data).</summary>
        public SessionCredential Credential { get; set; }

        /// <summary>The session credential as the web services take it.</summary>
        public object[] objCredentials
        {
            get { return Credential.ToObjectArray(); }
        }

        /// <summary>The signed-in user's group (UserGroup).</summary>
        public int intUserRole { get; set; }

        /// <summary>The school's LA number followed by its school number, as the server holds it; -1 until known.</summary>
        public int SchoolLADDCSFCode { get; set; } = -1;

        public bool OLREnabled { get; set; }
        public bool bDemoMode { get; set; }
        public bool DisableKeepAlives { get; set; }
        public string DebugPath { get; set; }
        public int LowestContactPriorityToImport { get; set; }
        public string UserProfileDirectoryPath { get; set; }

        /// <summary>The message being composed (its id on the server, recipients, attachments).</summary>
        public Talvenia.Messages.Email EmailMessage { get; set; }

        public SYMETROCredentials SYMETROCredentials { get; set; }
        public SymetroCredentialsPersistUtility SymetroCredentialsPersistUtility { get; private set; }

        public bool IsSYMETROInstalled
        {
            get { return appSettings.KeyExists("SYMETROInstalled"); }
        }

        public bool IsSYMETROWorking
        {
            get { return appSettings.GetValue("SYMETROWorking") == "1"; }
        }

        public bool IsSYMETROInstalledAndWorking
        {
            get { return IsSYMETROInstalled && IsSYMETROWorking; }
        }

        /// <summary>
        /// Takes on a session the server opened: asks the server for the session's user and school (an unknown session
        /// is a SoapException), keeps the credential and records the user as the last signed in.
        /// </summary>
        public void StartSession(SessionCredential credential)
        {
            UserDetails details = wsSystemSecurity.GetUserDetails(credential.ToObjectArray());
            Credential = credential;
            intUserRole = details.UserRole;
            SchoolLADDCSFCode = details.SchoolLADDCSFCode;

            // The BravoNix plug-in reads who last signed in from Talvenia.config in the user's profile folder.
            AppSettingsManager profileSettings = new AppSettingsManager(UserProfileDirectoryPath, "Talvenia.config");
            profileSettings.Remove("User");
            profileSettings.AddValue("User", credential.UserName);
            profileSettings.Save();
        }

        /// <summary>Shows a message over the owner until fHideStatusMessage.</summary>
        public void fShowStatusMessage(string message, Form owner)
        {
            fHideStatusMessage();
            statusMessage = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                Text = SystemRes.SystemCaption,
                ClientSize = new Size(360, 80),
                StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent,
                ShowInTaskbar = false,
                ControlBox = false,
            };
            statusMessage.Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            statusMessage.Show(owner);
            statusMessage.Refresh();
        }

        public void fHideStatusMessage()
        {
            if (statusMessage == null) return;
            statusMessage.Close();
            statusMessage = null;
        }

        public void fShowHelp()
        {
            Talvenia.General.MessageBox.ShowSimpleAlertBox(Dashboard, "Help for " + SystemRes.SystemCaption + " is at " + appSettings.GetValue("HelpUrl"));
        }

        /// <summary>Records an error for support in the program's log.</summary>
        public void SendErrorEmail(string details, string fileName, string methodName)
        {
            ErrorHandling.fWriteErrorLog(fileName + " " + methodName + ": " + details);
        }
    }
}
