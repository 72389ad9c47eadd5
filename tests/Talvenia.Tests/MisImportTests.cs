using System;
using System.IO;
using System.Linq;
using System.Threading;
using LorleNo.WebServices;
using Talvenia.MIS;
using Talvenia.MIS.GetData;
using Talvenia.MIS.SyncGateway;
using TalveniaServer;
using TalveniaServer.Services;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>Talvenia.MIS ImportSyncWorker reads the sample school from the SYMETRO stand-in into the SyncGateway stand-in.</summary>
    [Collection("Server")]
    public class MisImportTests
    {
        private readonly ServerFixture server;

        public MisImportTests(ServerFixture server)
        {
            this.server = server;
            server.Reset();
            SYMETRODataInterface.OfflineDataPath = null;
        }

        private Credentials SignIn(string user = "schooladmin", string password = "Admin2026", string memorable = "Memorable1")
        {
            int session = server.CreateUserVariables().wsSystemSecurity.SignIn(user, password, memorable);
            return new Credentials { Username = user, MemorableData = memorable, SessionID = session };
        }

        internal static ImportSyncWorker Import(Credentials credentials, string symetroFolder, string symetroPassword = SymetroDataInterfaceTests.Password)
        {
            var worker = new ImportSyncWorker(SyncGatewayService.Address, false, symetroFolder, credentials, SymetroDataInterfaceTests.User, symetroPassword, null, "test");
            var done = new ManualResetEvent(false);
            worker.RunWorkerCompleted += (s, e) => done.Set();
            worker.RunWorkerAsync();
            Assert.True(done.WaitOne(TimeSpan.FromMinutes(2)), "import timed out");
            return worker;
        }

        private static SyncSchool School => Server.Store.SyncSchools[1];

        /// <summary>A temporary folder holding a copy of the sample school's datasets, for the data interface's offline mode.</summary>
        private static string CopyOfTheSchoolsData()
        {
            var data = Path.Combine(Path.GetTempPath(), "talvenia-mis-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            foreach (var file in Directory.GetFiles(Path.Combine(SymetroDataInterfaceTests.SymetroFolder, "Data"), "*.xml"))
                File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
            return data;
        }

        private static string[] Held(string type) => School.All(type).Select(SyncGatewayService.Key).OrderBy(k => k).ToArray();

        [Fact]
        public void FullImportLeavesTheSampleSchoolOnTheServer()
        {
            var worker = Import(SignIn(), SymetroDataInterfaceTests.SymetroFolder);

            Assert.True(worker.Succeeded, worker.ResultMessage);
            // Students on roll (1005 has left) and staff; groups with their memberships.
            Assert.Equal(new[] { "1001", "1002", "1003", "1004", "2001", "2002", "2003" }, Held("Member"));
            Assert.Equal("Ben Carter Student 7 7A", string.Join(" ", School.All("Member").Cast<Member>().Where(m => m.MisID == "1002").Select(m => m.Forename + " " + m.Surname + " " + m.Role + " " + m.Year + " " + m.Form)));
            Assert.Equal(6, Held("Group").Length);
            Assert.Contains("301|1002", Held("GroupMembership"));
            // Contacts with their links to the students and the addresses of both.
            Assert.Equal(new[] { "1001|3001", "1001|3002", "1002|3003", "1003|3004", "1004|3005" }, Held("MemberContactDetail"));
            Assert.Equal(5, Held("ContactDetail").Length);
            Assert.Equal(4, Held("PostalAddress").Length);
            Assert.Contains("5002|3003", Held("PostalAddressPersonDetail"));
            // Each area the settings turn on.
            foreach (var type in new[] { "AttendanceSummary", "UnexplainedAbsenceSession", "BehaviourIncident", "Achievement", "MarksheetDetail", "MedicalCondition",
                                         "MedicalConditionPersonDetail", "TimetableSubject", "TimetableRoom", "TimetablePeriod", "TimetableClass", "TimetableClassStudent",
                                         "TimetableClassSupervisor", "TimetableClassRoom" })
                Assert.True(School.All(type).Count > 0, type);
            Assert.Equal(0, School.LockedBySession);
            Assert.True(School.CurrentImport.Success);
            Assert.Contains(School.Statistics, s => s.ImportArea == "Members" && s.Success && s.ActionsToTake == "Insert: 7");
            Assert.Contains(School.Statistics, s => s.ImportArea == "DinnerMoney" && !s.ShouldImport);
        }

        [Fact]
        public void ASecondRunSendsJustTheChangeAndDeletesAStudentWhoLeft()
        {
            // The school's datasets read from files (the data interface's offline mode), so the test can change them.
            var data = CopyOfTheSchoolsData();
            var students = Path.Combine(data, "13.xml");
            try
            {
                SymetroToTalvenia.Current.OfflineDataPath = data;
                Assert.True(Import(SignIn(), SymetroDataInterfaceTests.SymetroFolder).Succeeded);

                File.WriteAllText(students, File.ReadAllText(students).Replace("<Surname>Carter</Surname>", "<Surname>Carter-Jones</Surname>"));
                Assert.True(Import(SignIn(), SymetroDataInterfaceTests.SymetroFolder).Succeeded);
                var second = School.CurrentImport;
                Assert.Equal("0 1 0", second.Inserts + " " + second.Updates + " " + second.Deletes);
                Assert.Equal("Carter-Jones", School.All("Member").Cast<Member>().Single(m => m.MisID == "1002").Surname);

                File.WriteAllText(students, File.ReadAllText(students).Replace("<AdmissionNumber>000904</AdmissionNumber><AdmissionDate>2025-09-03</AdmissionDate><DateOfLeaving></DateOfLeaving>",
                    "<AdmissionNumber>000904</AdmissionNumber><AdmissionDate>2025-09-03</AdmissionDate><DateOfLeaving>2026-01-01</DateOfLeaving>"));
                Assert.True(Import(SignIn(), SymetroDataInterfaceTests.SymetroFolder).Succeeded);
                Assert.DoesNotContain("1004", Held("Member"));
                Assert.Equal(0, School.CurrentImport.Inserts + School.CurrentImport.Updates);
            }
            finally
            {
                SYMETRODataInterface.OfflineDataPath = null;
                Directory.Delete(data, true);
            }
        }

        [Fact]
        public void APaymentTakenThroughTalveniaIsWrittenBackToSymetro()
        {
            School.Settings.DinnerMoneySyncEnabled = true;
            School.Settings.DinnerMoneySyncPeriod = 30;
            var payment = new PaymentsReceivedThroughTalvenia { MisID = "2001", Reference = 777, TransactionAmount = 5m, TransactionDate = DateTime.Today };
            School.Data["PaymentsReceivedThroughTalvenia"] = new System.Collections.Generic.Dictionary<string, TalveniaDataObject> { { SyncGatewayService.Key(payment), payment } };

            Assert.True(Import(SignIn(), SymetroDataInterfaceTests.SymetroFolder).Succeeded);

            var statement = System.Xml.Linq.XDocument.Parse(SymetroGateway.DataInterface.GetDinnerMoneyStatementStaff(new System.Collections.Generic.List<int> { 2001 }, DateTime.Today)).Descendants("Transaction").Single();
            Assert.Equal("777 Talvenia 5", (string)statement.Element("Reference") + " " + (string)statement.Element("Type") + " " + (decimal)statement.Element("Amount"));
            Assert.True(((PaymentsReceivedThroughTalvenia)School.All("PaymentsReceivedThroughTalvenia").Single()).WriteSuccess);
            Assert.Equal("External Payment", School.All("AccountPaymentsInTheDinnerMoneyTransactionsList").Cast<AccountPaymentsInTheDinnerMoneyTransactionsList>().Single(p => p.Reference == 777).TransactionDescription);
        }

        [Fact]
        public void TheDataSamplerSendsWhichAreasHoldDataForAStudentOfEachYear()
        {
            // The sampler looks for meals in the week before today; the sample school's statements (read from files,
            // the data interface's offline mode) are moved so that their last day, 10 December 2026, is yesterday.
            var data = CopyOfTheSchoolsData();
            var statements = Path.Combine(data, "30.xml");
            var shift = DateTime.Today.AddDays(-1) - new DateTime(2026, 12, 10);
            File.WriteAllText(statements, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(statements), "<Date>([0-9-]+)</Date>",
                m => "<Date>" + DateTime.Parse(m.Groups[1].Value).Add(shift).ToString("yyyy-MM-dd") + "</Date>"));
            SymetroToTalvenia.Current.OfflineDataPath = data;
            var sampler = new DataSamplerWorker(SyncGatewayService.Address, false, SymetroDataInterfaceTests.SymetroFolder, SignIn(),
                new Talvenia.SYMETROLinking.SYMETROCredentials { Username = SymetroDataInterfaceTests.User, Password = SymetroDataInterfaceTests.Password }, null);
            var done = new ManualResetEvent(false);
            sampler.RunWorkerCompleted += (s, e) => done.Set();
            sampler.RunWorkerAsync();
            Assert.True(done.WaitOne(TimeSpan.FromMinutes(2)));
            SYMETRODataInterface.OfflineDataPath = null;
            Directory.Delete(data, true);

            // One student of each year group (the first of it); each area says whether SYMETRO holds data for them.
            var samples = School.Samples.Where(s => s.IsDataPresent).GroupBy(s => "Year " + s.SampleYearGroup + " (" + s.SampleMisID + ")")
                .Select(g => g.Key + ": " + string.Join(", ", g.Select(s => s.DataArea.ToString()).OrderBy(a => a)));
            Assert.Equal(new[]
            {
                "Year 7 (1001): Achievement, AmReports, Assessment, CurriculumTimetables, DinnerMoney",
                "Year 8 (1003): Achievement, AmReports, Assessment, CurriculumTimetables, DinnerMoney, ExamTimetables"
            }, samples);
            Assert.Equal(18, School.Samples.Count);
        }

        [Fact]
        public void AWrongSymetroPasswordFailsTheImportAndUnlocksIt()
        {
            var worker = Import(SignIn(), SymetroDataInterfaceTests.SymetroFolder, "not-the-password");

            Assert.False(worker.Succeeded);
            Assert.Contains("Login failed for user 'symadmin'", worker.ResultMessage);
            Assert.Equal(0, School.LockedBySession);
            Assert.False(School.CurrentImport.Success);
            Assert.Contains("Login failed", School.CurrentImport.ErrorsAndWarnings);
            Assert.Empty(School.All("Member"));
        }

        [Fact]
        public void ASessionTheServerRefusesEndsTheImportWithoutLocking()
        {
            // The refusal comes from the lock call on the import's own thread, which would end the program
            // if it escaped there (the test host only reports it).
            var escaped = new System.Collections.Generic.List<object>();
            UnhandledExceptionEventHandler handler = (s, e) => escaped.Add(e.ExceptionObject);
            AppDomain.CurrentDomain.UnhandledException += handler;
            ImportSyncWorker worker;
            try
            {
                worker = Import(new Credentials { Username = "schooladmin", MemorableData = "Memorable1", SessionID = -5 }, SymetroDataInterfaceTests.SymetroFolder);
            }
            finally
            {
                AppDomain.CurrentDomain.UnhandledException -= handler;
            }

            Assert.Empty(escaped);
            Assert.False(worker.Succeeded);
            Assert.Equal(0, School.LockedBySession);
        }

        [Fact]
        public void ASecondLockIsRefusedAndTheFirstIsLeftInPlace()
        {
            var first = SignIn();
            var running = new Talvenia.MIS.Importer.DataAccess.TalveniaDataAccess(null);
            running.Open(first, SyncGatewayService.Address, true, false);
            Assert.NotNull(running.LockForImportAndGetSettings());

            var worker = Import(SignIn(), SymetroDataInterfaceTests.SymetroFolder);

            Assert.False(worker.Succeeded);
            Assert.Equal("Could not lock. Someone else is running the synchronisation.", worker.ResultMessage);
            Assert.Equal(first.SessionID, School.LockedBySession);
            running.UnlockForImport(true, 0, "done");
            Assert.Equal(0, School.LockedBySession);
        }
    }
}
