using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LorleNo;
using Talvenia.MIS;
using Talvenia.Security;
using Talvenia.SYMETROLinking;
using TalveniaServer;
using TalveniaServer.Services;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>The Manage imports screen, from the main window's menu, against the server and SYMETRO stand-ins.</summary>
    [Collection("Server")]
    public class ManageImportsTests : IDisposable
    {
        /// <summary>
        /// FileSharing keeps the SYMETRO folder in this static field, so it is set to empty around
        /// each test and a folder from another test is not reused.
        /// </summary>
        private static readonly FieldInfo SymetroPathCache = typeof(FileSharing).GetField("_symetroPath", BindingFlags.NonPublic | BindingFlags.Static);
        private readonly string windows = Path.Combine(Path.GetTempPath(), "talvenia-imports-" + Guid.NewGuid().ToString("N"));
        private readonly string savedWindir = Environment.GetEnvironmentVariable("windir");
        private readonly string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Talvenia.config");
        private readonly string shippedConfig;
        private readonly UserVariables userVariables;

        public ManageImportsTests(ServerFixture server)
        {
            server.Reset();
            // The school's machine: SYMETRO.ini names the SYMETRO folder; the program's settings name the test's SyncGateway.
            Directory.CreateDirectory(windows);
            File.WriteAllText(Path.Combine(windows, "SYMETRO.ini"), "[Setup]\r\nSYMETRODotNetDirectory=" + SymetroDataInterfaceTests.SymetroFolder + "\r\n");
            // windir points at the temporary folder so SYMETRO.ini is read from there; Dispose
            // puts the saved value back.
            Environment.SetEnvironmentVariable("windir", windows);
            SymetroPathCache.SetValue(null, string.Empty);
            shippedConfig = File.ReadAllText(config);
            File.WriteAllText(config, System.Text.RegularExpressions.Regex.Replace(shippedConfig, @"http://127\.0\.0\.1:\d+/SyncGateway\.svc", SyncGatewayService.Address));

            userVariables = server.CreateUserVariables();
            int session = userVariables.wsSystemSecurity.SignIn("schooladmin", "Admin2026", "Memorable1");
            userVariables.StartSession(new SessionCredential("schooladmin", "Memorable1", session));
            // The key is the username and memorable word joined, the same pair the session was
            // started with.
            userVariables.SymetroCredentialsPersistUtility.EncryptSYMETROCredentials(
                new SYMETROCredentials { Username = SymetroDataInterfaceTests.User, Password = SymetroDataInterfaceTests.Password }, "schooladminMemorable1");
        }

        public void Dispose()
        {
            userVariables.SymetroCredentialsPersistUtility.DeleteStoredSYMETROCredentials();
            File.WriteAllText(config, shippedConfig);
            Environment.SetEnvironmentVariable("windir", savedWindir);
            SymetroPathCache.SetValue(null, string.Empty);
            Directory.Delete(windows, true);
        }

        [Fact]
        public void ImportNowRunsTheImportFromTheMenuAndShowsItsProgress()
        {
            var screen = (frmManageImportsFG)WindowThread.OpenScreen(userVariables, "frmManageImportsFG");
            var importNow = (Button)screen.Controls["cmdImportNow"];
            // Import after import in one window: each ends on the screen, its end's SyncGateway calls made.
            for (int run = 1; run <= 5; run++)
            {
                // The button is enabled again only when a run has ended, so this waits for each
                // import in turn.
                WindowThread.RunAndWaitFor(importNow.PerformClick, () => importNow.Enabled);
                Assert.StartsWith("The import completed", screen.Controls["lblResult"].Text);
                Assert.Contains("Importing Members", ((ListBox)screen.Controls["lstProgress"]).Items.Cast<string>());
                // The count must equal the run number, so every earlier import also stays
                // successful and finished.
                Assert.Equal(run, Server.Store.SyncSchools[1].Imports.Count(i => i.Success && i.Finished != null));
            }
            Assert.Equal(7, Server.Store.SyncSchools[1].All("Member").Count);
            WindowThread.Run(userVariables.Dashboard.Dispose);
        }

        [Theory]
        [InlineData("https://sync.example/SyncGateway.svc", true)]
        [InlineData("http://127.0.0.1:8732/SyncGateway.svc", true)]
        [InlineData("http://sync.example/SyncGateway.svc", false)]
        public void OnlyHttpsOrALocalGatewayPasses(string url, bool passes)
        {
            // Plain http passes only for the loopback address; https passes for any host.
            Assert.Equal(passes, frmManageImportsFG.CheckGatewayUrlSsl(url));
        }
    }
}
