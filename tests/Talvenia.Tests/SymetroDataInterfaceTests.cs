using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Talvenia.MIS;
using Talvenia.MIS.DocumentServer;
using Talvenia.MIS.GetData;
using Talvenia.Messages;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>
    /// SYMETRO's data interface against the SYMETRO stand-in in the SYMETRO folder beside the program
    /// (live) and against the sample school's files (offline). SymetroGateway is process-wide, so
    /// every test that uses it belongs to this collection.
    /// </summary>
    [Collection("SYMETRO")]
    public class SymetroDataInterfaceTests
    {
        internal const string User = "symadmin";
        internal const string Password = "S4mple!School";
        /// <summary>
        /// The folder beside the test assembly. The first test checks that SYMETRO.dll was loaded
        /// from here.
        /// </summary>
        internal static readonly string SymetroFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYMETRO");

        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts online with the gateway
        /// pointed at the folder.
        /// </summary>
        public SymetroDataInterfaceTests()
        {
            // The offline test sets this static path and puts null back in its finally block.
            // Clearing it here keeps the live tests off the sample files.
            SYMETRODataInterface.OfflineDataPath = null;
            SymetroGateway.Initialise(SymetroFolder);
        }

        [Fact]
        public void ReportingListsComeFromSymetroLoadedFromItsFolder()
        {
            // These calls take the folder and credentials directly instead of using a login made
            // through the gateway.
            var marksheets = PopulateBehaviourAchievementMarksheetTypes.PopulateMarksheets(SymetroFolder, User, Password).ToList();
            var behaviourTypes = PopulateBehaviourAchievementMarksheetTypes.PopulateBehaviourTypes(SymetroFolder, User, Password).ToList();
            var achievementTypes = PopulateBehaviourAchievementMarksheetTypes.PopulateAchievementTypes(SymetroFolder, User, Password).ToList();

            Assert.Equal(new[] { "71 Year 7 Maths Autumn", "72 Year 8 English Autumn" }, marksheets.Select(m => m.Id + " " + m.Description));
            Assert.Equal(new[] { "DIS", "LATE", "HW" }, behaviourTypes.Select(b => b.Code));
            Assert.Equal("Helping others", achievementTypes.Single(a => a.Code == "HLP").Description);
            // Single also fails if SYMETRO is loaded twice, for example once from the folder and
            // once from elsewhere.
            var symetro = AppDomain.CurrentDomain.GetAssemblies().Single(a => a.GetName().Name == "SYMETRO");
            Assert.Equal(Path.Combine(SymetroFolder, "SYMETRO.dll"), symetro.Location);
        }

        [Fact]
        public void StudentsReportsAreListedFromTheDocumentServer()
        {
            // Resets the process-wide gateway so the login below is the one the document server
            // proxy works with.
            SymetroGateway.Reset();
            SymetroGateway.DataInterface.Login(User, Password, null);
            var server = new DocumentServerProxy();
            var students = new[] { "1001", "1002", "1003", "1005" }.Select(id => new StudentDao(server) { MemberInfo = new MISIdAndRoleForMessage { MisID = id } });

            var reports = students.GetReportItems().ToList();

            Assert.Equal(new[] { "AmIndividualReport Autumn Report 2026", "ProfileDocument Autumn Profile 2026" }, reports.Select(r => r.Type + " " + r.Name));
            var ben = new StudentDao(server) { Forename = "Ben", Surname = "Carter", MemberInfo = new MISIdAndRoleForMessage { MisID = "1002" } };
            // The two handlers order the parts differently: the profile name puts the student
            // first and the individual report name puts the report first. The first name's
            // forename differs from the Forename set on the object.
            Assert.Equal("Benjamin Carter - Autumn Profile 2026", new ProfileDocumentNameHandler().GetReportName(ben, "Autumn Profile 2026", true));
            Assert.Equal("Autumn Report 2026 - Ben Carter", new AmIndividualReportNameHandler().GetReportName(ben, "Autumn Report 2026", false));
        }

        [Fact]
        public void WrongSymetroPasswordIsRefusedAsSqlServerRefusesIt()
        {
            // A wrong password comes back as SqlException with SQL Server's own message, not
            // wrapped in another exception.
            var refused = Assert.Throws<SqlException>(() => PopulateBehaviourAchievementMarksheetTypes.PopulateMarksheets(SymetroFolder, User, "wrong"));
            Assert.Contains("Login failed for user", refused.Message);
        }

        [Fact]
        public void OfflineDatasetsAreNarrowedByTheirParameters()
        {
            // Initialised and reset again so the offline path set next applies to a freshly reset
            // data interface.
            SymetroGateway.Initialise(SymetroFolder);
            SymetroGateway.Reset();
            SYMETRODataInterface.OfflineDataPath = Path.Combine(SymetroFolder, "Data");
            try
            {
                var data = SymetroGateway.DataInterface;
                // With an offline path set, this login with unknown credentials is expected to go
                // through.
                data.Login("nobody", "nothing", null);

                Assert.Equal(5, XDocument.Parse(data.GetStudents()).Root.Elements("Student").Count());

                // The same student has two sittings with 11 and true but none with 10 and false,
                // so both parameters narrow the result.
                var unseated = XElement.Parse(data.GetExamTimeTableForStudents(new List<int> { 1003 }, 11, true));
                Assert.Equal("1003", unseated.Elements("Student").Single().Attribute("PersonId").Value);
                Assert.Equal(2, unseated.Descendants("Sitting").Count());
                Assert.Empty(XElement.Parse(data.GetExamTimeTableForStudents(new List<int> { 1003 }, 10, false)).Elements());

                var groups = data.GetGroups();
                // With true, group 401's membership is left out. With false it is included.
                var active = data.GetGroupMemberships(groups, true).Descendants("Membership").Select(m => m.Element("BaseGroupID").Value);
                var all = data.GetGroupMemberships(groups, false).Descendants("Membership").Select(m => m.Element("BaseGroupID").Value);
                Assert.DoesNotContain("401", active);
                Assert.Contains("401", all);

                // Of the two students, only incident 2 matches these arguments. With -1 and no
                // date, nothing matches.
                var incidents = XElement.Parse(data.GetBehaviourIncidentsForAcademicYear(new[] { 1002, 1004 }, 0, new DateTime(2026, 11, 1)));
                Assert.Equal(new[] { "2" }, incidents.Elements("Behaviour").Select(b => b.Element("Id").Value));
                Assert.Empty(XElement.Parse(data.GetBehaviourIncidentsForAcademicYear(new[] { 1002, 1004 }, -1, null)).Elements());

                // Only the ids with detention data come back, so 1001 and 1004 are dropped.
                Assert.Equal(new[] { 1002 }, data.CheckDetentionDataPresentThisAcademicYear(new[] { 1001, 1002, 1004 }));
                Assert.Equal(new[] { 1003 }, data.CheckAssessmentDataPresentThisAcademicYear(new[] { 1003 }));

                var lessons = XElement.Parse(data.GetXmlStudentTimetables(new DateTime(2026, 12, 14), new DateTime(2026, 12, 15)));
                Assert.Equal(new[] { "1001", "1002", "1003", "1004" }, lessons.Elements().Select(t => t.Element("StudentID").Value));

                // Only Id needs setting on the summary. The details are narrowed to that
                // marksheet.
                var marks = XElement.Parse(data.GetMarksheetDetails(new List<Talvenia.Entities.MarksheetSummary> { new Talvenia.Entities.MarksheetSummary { Id = 72 } }, new DateTime(2026, 11, 22)));
                Assert.Equal("72", marks.Elements("Marksheet").Single().Element("Id").Value);
                Assert.Equal(2, marks.Descendants("Results").Elements().Count());
            }
            finally
            {
                // The path is static, so leaving it set would make later tests in the collection
                // read the sample files.
                SYMETRODataInterface.OfflineDataPath = null;
            }
        }
    }
}
