using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BravoNix.Entities;
using BravoNix.Processes;
using BravoNix.Processes.Utility;
using Talvenia.FileHandling;
using Talvenia.Messages;
using Talvenia.MIS.SyncGateway;
using Talvenia.Security;
using TalveniaServer;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>
    /// The BravoNix plug-in as SYMETRO's host calls it, against the server stand-in, with Talvenia's settings in a
    /// profile of its own: Talvenia.exe (beside the tests) is where applicationPath says, and schooladmin has signed in before.
    /// </summary>
    [Collection("Server")]
    public class BravoNixTests : IDisposable
    {
        private readonly string previousConfigHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        // A Talvenia already running on this machine (not one the plug-in starts: under mono that one is named mono-sgen)
        // takes the plug-in through its "already open" path.
        private readonly bool talveniaOpen = Process.GetProcessesByName("Talvenia").Length > 0;
        private readonly BravoNixProcess plugin = new BravoNixProcess();
        private readonly List<string> dialogs = new List<string>();

        private readonly ServerFixture server;

        public BravoNixTests(ServerFixture server)
        {
            this.server = server;
            server.Reset();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "bravonix-" + Guid.NewGuid().ToString("N")));
            AppSettingsManager config = new AppSettingsManager(new UserVariables().UserProfileDirectoryPath, "Talvenia.config");
            config.AddValue("applicationPath", AppDomain.CurrentDomain.BaseDirectory);
            config.AddValue("SymetroControlUrl", server.Url("SymetroControl"));
            config.AddValue("User", "schooladmin");
            config.Save();
        }

        public void Dispose()
        {
            foreach (int started in LaunchedTalvenia()) Process.GetProcessById(started).Kill();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousConfigHome);
        }

        /// <summary>The Talvenia.exe processes the plug-in started from this process (Linux /proc).</summary>
        private static List<int> LaunchedTalvenia()
        {
            string me = Process.GetCurrentProcess().Id.ToString();
            return Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(d => d.All(char.IsDigit)).Select(int.Parse).Where(pid =>
            {
                try { return File.ReadAllText("/proc/" + pid + "/stat").Split(')').Last().Split(' ')[2] == me && Arguments(pid).Any(a => a.EndsWith("Talvenia.exe")); }
                catch (IOException) { return false; }
            }).ToList();
        }

        private static string[] Arguments(int pid)
        {
            return File.ReadAllText("/proc/" + pid + "/cmdline").TrimEnd('\0').Split('\0');
        }

        private static object Credential(string password)
        {
            return new LoginCredential("schooladmin", password, "Memorable1");
        }

        /// <summary>The scheduled import's work: the sample school's members on the SyncGateway stand-in, whom the plug-in can address.</summary>
        private void ImportTheSchool()
        {
            int session = server.CreateUserVariables().wsSystemSecurity.SignIn("schooladmin", "Admin2026", "Memorable1");
            Assert.True(MisImportTests.Import(new Credentials { Username = "schooladmin", MemorableData = "Memorable1", SessionID = session }, SymetroDataInterfaceTests.SymetroFolder).Succeeded);
        }

        /// <summary>
        /// Answers the plug-in's dialogs while it waits in them: names each one in dialogs, signs in with the right
        /// details on the login form, picks the priority parent on the target selection, and OKs an alert.
        /// </summary>
        private T Answering<T>(Func<T> call)
        {
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                    {
                        dialogs.Add(form.GetType().Namespace.StartsWith("BravoNix") ? form.Name : "alert");
                        if (form is frmLogin)
                        {
                            form.Controls["txtUserName"].Text = "schooladmin";
                            form.Controls["txtPassword"].Text = "Admin2026";
                            form.Controls["txtMemorableData"].Text = "Memorable1";
                        }
                        CheckedListBox targets = form.Controls["lstTargets"] as CheckedListBox;
                        for (int i = 0; targets != null && i < targets.Items.Count; i++)
                            targets.SetItemChecked(i, (Targets)targets.Items[i] == Targets.PrimeParent);
                        form.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                return call();
            }
        }

        [Fact]
        public void LoginOpensASessionOnTheServer()
        {
            object credentials = Credential("Admin2026");
            Assert.Equal(LoginResultEnum.Successful, Answering(() => plugin.Login(ref credentials)));
            Assert.Empty(dialogs);
            Assert.Equal("schooladmin", ((SessionCredential)credentials).UserName);
            Assert.Single(Server.Store.Sessions, s => s.UserName == "schooladmin");
        }

        [Fact]
        public void WrongLoginIsRefusedAndTheLoginFormAsksAgain()
        {
            object credentials = Credential("Wrong2026");
            Assert.Equal(LoginResultEnum.Successful, Answering(() => plugin.Login(ref credentials)));
            Assert.Equal(new[] { "alert", "frmLogin" }, dialogs);
            Assert.Single(Server.Store.Sessions);
        }

        [Fact]
        public void ALoginTheServiceCannotAnswerEndsAfterShowingTheError()
        {
            AppSettingsManager config = new UserVariables().appConfigFile;
            config.Remove("SymetroControlUrl");
            config.AddValue("SymetroControlUrl", server.Url("wsSCMManagement"));
            config.Save();
            object credentials = Credential("Admin2026");
            System.Threading.Thread login = new System.Threading.Thread(() => Answering(() => plugin.Login(ref credentials))) { IsBackground = true };
            login.Start();
            Assert.True(login.Join(TimeSpan.FromSeconds(60)), "the login did not end");
            Assert.Equal(new[] { "alert" }, dialogs);
            Assert.Empty(Server.Store.Sessions);
        }

        [Fact]
        public void SendInsertsTheMessageAndLaunchesTalvenia()
        {
            ImportTheSchool();
            object credentials = Credential("Admin2026");
            LoginResultEnum result = LoginResultEnum.OtherProblem;
            Recipients recipients = new Recipients { 1003, 1004 };
            Assert.True(Answering(() => plugin.Send(recipients, Devices.Text, ref credentials, "Trip to the museum", ref result)));
            Assert.Equal(LoginResultEnum.Successful, result);
            Assert.Equal(talveniaOpen ? new[] { "frmTargetSelection", "frmInformation" } : new[] { "frmTargetSelection" }, dialogs);
            InsertedMessage message = Assert.Single(Server.Store.InsertedMessages);
            Assert.Equal("schooladmin", message.UserName);
            Assert.Equal("Trip to the museum", message.Subject);
            Assert.Equal(Devices.Text, message.Devices);
            Assert.Equal(Targets.PrimeParent, message.Targets);
            Assert.Equal(new[] { 1003, 1004 }, message.Recipients);
            Assert.Null(message.Html);
            Assert.Single(LaunchedTalvenia());
        }

        [Fact]
        public void SendHtmlInsertsTheHtmlWithItsImages()
        {
            ImportTheSchool();
            object credentials = Credential("Admin2026");
            LoginResultEnum result = LoginResultEnum.OtherProblem;
            HtmlBinarys images = new HtmlBinarys { { "logo.png", new byte[] { 137, 80, 78, 71 } } };
            Assert.True(Answering(() => plugin.SendHtml(new Recipients { 1001 }, "<p>Dear parents</p><img src=\"logo.png\">", images, ref credentials, "Newsletter", ref result)));
            InsertedMessage message = Assert.Single(Server.Store.InsertedMessages);
            Assert.Equal("<p>Dear parents</p><img src=\"logo.png\">", message.Html);
            Assert.Equal("Newsletter", message.Subject);
            Assert.True(message.Alert);
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, message.HtmlBinarys["logo.png"]);
            Assert.Equal(Targets.PrimeParent, message.Targets);
        }

        [Fact]
        public void SendToSomeoneTheSchoolDoesNotHoldIsRefused()
        {
            ImportTheSchool();
            object credentials = Credential("Admin2026");
            LoginResultEnum result = LoginResultEnum.Successful;
            Assert.False(Answering(() => plugin.Send(new Recipients { 1001, 9999 }, Devices.EMail, ref credentials, "Trip", ref result)));
            Assert.Equal(LoginResultEnum.OtherProblem, result);
            Assert.Equal(new[] { "frmTargetSelection", "alert" }, dialogs);
            Assert.Empty(Server.Store.InsertedMessages);
            Assert.Empty(LaunchedTalvenia());
        }

        [Fact]
        public void LaunchStartsTalveniaWithTheSession()
        {
            object credentials = Credential("Admin2026");
            LoginResultEnum result = LoginResultEnum.OtherProblem;
            Assert.True(Answering(() => plugin.Launch(ref credentials, ref result)));
            string[] arguments = Arguments(Assert.Single(LaunchedTalvenia()));
            Session session = Assert.Single(Server.Store.Sessions);
            Assert.Equal(new[] { "Talvenia.exe", "schooladmin", "Memorable1", session.SessionID.ToString() },
                new[] { Path.GetFileName(arguments[arguments.Length - 4]) }.Concat(arguments.Skip(arguments.Length - 3)));
        }

        [Fact]
        public void SigningInToTalveniaRecordsTheUserThePluginReads()
        {
            AppSettingsManager config = new UserVariables().appConfigFile;
            config.Remove("User");
            config.Save();
            LorleNo.UserVariables talvenia = server.CreateUserVariables();
            talvenia.StartSession(new SessionCredential("SchoolAdmin", "Memorable1", talvenia.wsSystemSecurity.SignIn("schooladmin", "Admin2026", "Memorable1")));
            Assert.Equal("schooladmin", new InterfaceToFromTalveniaCommunication().ReadRunTimeSettingsFromTalvenia());
        }
    }
}
