using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LorleNo;
using Talvenia.Security;
using TalveniaServer;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>Members and groups imported from a CSV file reach the server stand-in.</summary>
    [Collection("Server")]
    public class MemberImportTests
    {
        private readonly UserVariables userVariables;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "talvenia-import-" + Guid.NewGuid().ToString("N"));

        public MemberImportTests(ServerFixture server)
        {
            server.Reset();
            userVariables = server.CreateUserVariables();
            int sessionId = userVariables.wsSystemSecurity.SignIn("schooladmin", "Admin2026", "Memorable1");
            userVariables.StartSession(new SessionCredential("schooladmin", "Memorable1", sessionId));
            Directory.CreateDirectory(folder);
        }

        private ImportMembersAndGroupsWorker worker;
        private int alerts;

        /// <summary>Runs the worker on a CSV file of these lines, answering the alerts it shows; returns its result.</summary>
        private object RunWorker(string csv)
        {
            string file = Path.Combine(folder, "members.csv");
            File.WriteAllText(file, csv);
            worker = new ImportMembersAndGroupsWorker(userVariables, folder);
            RunWorkerCompletedEventArgs completed = null;
            worker.RunWorkerCompleted += (s, e) => completed = e;
            WindowThread.RunAndWaitFor(() => worker.RunWorkerAsync(file), () =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    alerts++;
                    box.DialogResult = DialogResult.OK;
                }
                return completed != null;
            });
            Assert.Null(completed.Error);
            return completed.Result;
        }

        private static int SchoolMembers
        {
            get { return Server.Store.Members.Count(m => m.SchoolId == 1); }
        }

        [Fact]
        public void SampleCsvFromTheMainWindowLeavesItsMembersAndGroupsOnTheServer()
        {
            frmImportFromSIMSorCSV screen = (frmImportFromSIMSorCSV)WindowThread.OpenScreen(userVariables, "frmImportFromSIMSorCSV");
            WindowThread.RunAndWaitFor(() => screen.StartImport(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "members.csv")), () => screen.Result != null);

            Assert.Contains("36 new school members were imported.", (string)screen.Result);
            Assert.Equal("The import has completed successfully.", screen.Controls["lblStatus"].Text);
            Assert.Equal(100, ((ProgressBar)screen.Controls["prgImport"]).Value);
            WindowThread.Run(userVariables.Dashboard.Dispose);
            Assert.Equal(36, SchoolMembers);
            SchoolMember student = Server.Store.Members.Single(m => m.MISID == "1013");
            Assert.Equal(new object[] { "Oscar", "8B", "Year 8", 1, "On Roll" }, new object[] { student.Forename, student.RegGroup, student.YearGroup, student.RoleType, student.RollMode });
            Assert.Equal(2, Server.Store.Members.Count(m => m.RoleType == 2));

            // 8 registration groups, 4 year groups and All Tiers: two chunks of groups.
            Assert.Equal(13, Server.Store.Groups.Count);
            SchoolGroup form = Server.Store.Groups.Single(g => g.GroupMISID == "CSV8b");
            Assert.Equal("MIS: RegGrp - 8B", form.Description);
            Assert.Equal(new[] { "1012", "1013", "1014", "1015" }, form.Members);
            Assert.Equal(8, Server.Store.Groups.Single(g => g.GroupMISID == "CSVyear 10").Members.Count);
            Assert.Equal(32, Server.Store.Groups.Single(g => g.GroupMISID == "CSVall tiers").Members.Count);

            // The worker's download: every student in three groups, the four staff in none.
            Assert.Equal(32 * 3 + 4, userVariables.dvFullListGroupsMembers.Count);
        }

        [Fact]
        public void AnUploadTheServerRefusesIsShownAndEndsTheImportAsFailed()
        {
            string csv = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "members.csv"));
            Server.Store.MemberImports = null;
            Assert.Null(RunWorker(csv));
            Assert.Equal("Import failed", worker.CurrentStatus);
            Assert.Empty(Server.Store.Groups);

            Server.Store.MemberImports = new List<MemberImport>();
            Server.Store.Groups = null;
            Assert.Null(RunWorker(csv));
            Assert.Equal("Import failed", worker.CurrentStatus);
            Assert.Equal(36, SchoolMembers);
            Assert.Equal(2, alerts);
        }

        [Fact]
        public void BadRowsAreLoggedAndNothingIsSent()
        {
            string[] result = Assert.IsType<string[]>(RunWorker(
                "2001,Ann,Jones,7A,Year 7,Student\r\n" +
                "2002,,Smith,7A,Year 7,Student\r\n" +
                "2003,Bob,Brown,7A,Year 7,Pupil\r\n" +
                "2004,Cat,Green,7A,Student\r\n" +
                "2005,Dan,White,,Year 7,Student\r\n" +
                "T9,Eve,Black,,,Teacher\r\n"));

            Assert.Contains("CSV import failed", result[0]);
            string log = File.ReadAllText(result[1]);
            Assert.Contains("The forename of member '2002' is missing.", log);
            Assert.Contains("The role type 'Pupil' is not recognised.", log);
            Assert.Contains("This row does not contain 6 columns:", log);
            Assert.Contains("The registration group of member '2005' is missing.", log);
            Assert.DoesNotContain("'T9'", log);
            Assert.Equal(0, SchoolMembers);
        }

        [Fact]
        public void OverFourThousandRowsIsRefused()
        {
            StringBuilder csv = new StringBuilder();
            for (int i = 0; i < 4001; i++) csv.AppendLine(i + ",Ann,Jones,7A,Year 7,Student");
            string[] result = Assert.IsType<string[]>(RunWorker(csv.ToString()));
            Assert.Contains("maximum of 4000", File.ReadAllText(result[1]));
            Assert.Equal(0, SchoolMembers);
        }

        [Fact]
        public void EmptyFileSendsNothingAndEndsWithoutAnError()
        {
            Assert.Null(RunWorker(""));
            Assert.Equal(0, SchoolMembers);
            Assert.Empty(Server.Store.Groups);
        }
    }
}
