using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.UI.HtmlControls;
using LorleNo;
using LorleNo.SelectAttachementForm;
using LorleNo.Timetable;
using Talvenia.Messages;
using Talvenia.MIS;
using Talvenia.MIS.DocumentServer;
using Talvenia.MIS.GetData;
using Talvenia.SchoolMembers;
using Talvenia.Security;
using TalveniaServer;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>
    /// Message attachments: variable attachments uploaded to the server stand-in, exam timetables from the SYMETRO
    /// stand-in's sample exams, students' reports from its document server, and the handler that deletes report previews.
    /// </summary>
    public class MessageAttachmentTests
    {
        [Fact]
        public void FileDeletionHandlerDeletesItsFilesOnDispose()
        {
            // GetTempFileName creates both files, so they exist before the handler is used.
            string first = Path.GetTempFileName(), second = Path.GetTempFileName();
            using (var handler = new FileDeletionHandler(null))
            {
                handler.AddFile(first);
                handler.AddFile(second);
                // A path added twice is accepted, and Dispose still deletes both files without
                // throwing.
                handler.AddFile(first);
                // Files stay in place until the handler is disposed.
                Assert.True(File.Exists(first));
            }

            Assert.False(File.Exists(first));
            Assert.False(File.Exists(second));
        }

        [Fact]
        public void ExamHtmlTableDeepCopyLeavesTheTableItsRows()
        {
            var table = new ExamHtmlTable();
            for (int i = 0; i < 3; i++)
            {
                var row = new HtmlTableRow();
                row.Cells.Add(new HtmlTableCell { InnerText = "Row " + i, ColSpan = 2 });
                table.Rows.Add(row);
            }

            // An ASP.NET control added to another collection is taken out of its old parent, so a
            // copy that reused these rows would leave the source empty.
            var copy = table.DeepCopy();

            Assert.Equal(3, table.Rows.Count);
            Assert.Equal(new[] { "Row 0", "Row 1", "Row 2" }, copy.Rows.Cast<HtmlTableRow>().Select(r => r.Cells[0].InnerText));
            // ColSpan shows that cell attributes are copied as well as the text.
            Assert.Equal(2, copy.Rows[2].Cells[0].ColSpan);
        }
    }

    /// <summary>Uploads and recipients, against the server stand-in (sample message 5001, chunks of 3).</summary>
    [Collection("Server")]
    public class MessageAttachmentServerTests
    {
        private readonly UserVariables userVariables;

        public MessageAttachmentServerTests(ServerFixture server)
        {
            server.Reset();
            userVariables = server.CreateUserVariables();
            // The session is opened straight in the store rather than through SignIn.
            int sessionId = Server.Store.OpenSession("teacher01", "Memorable2").SessionID;
            userVariables.StartSession(new SessionCredential("teacher01", "Memorable2", sessionId));
            var recipients = new DataTable();
            recipients.Columns.Add("SchoolMemberID", typeof(long));
            recipients.Columns.Add("Forename");
            recipients.Columns.Add("Surname");
            recipients.Columns.Add("RoleID", typeof(int));
            // Only the RoleID 1 rows, Amy and Ben, come back from GetAllStudents below. Their MIS
            // IDs come from the server, not from this table.
            recipients.Rows.Add(301L, "Amy", "Baker", 1);
            recipients.Rows.Add(311L, "John", "Smith", 2);
            recipients.Rows.Add(302L, "Ben", "Carter", 1);
            userVariables.EmailMessage = new Messages.Email(5001, "Exams", "", "", false, "", null, recipients.DefaultView, null);
        }

        private static List<VariableAttachmentContents> Attachments(int count)
        {
            // Attachment i has PersonId i and HTML "<p>i</p>", so order and content can be checked
            // after chunking.
            return Enumerable.Range(1, count).Select(i => new VariableAttachmentContents(i.ToString(), "<p>" + i + "</p>")).ToList();
        }

        [Fact]
        public void AttachmentsOverTheServersChunkSizeGoInChunksAndFewerInOneCall()
        {
            var factory = new VariableAttachmentUploaderFactoryFactory();
            var message = Server.Store.Messages.Single(m => m.MessageID == 5001);

            var seven = Attachments(7);
            factory.Create(userVariables, seven).Process(userVariables, seven);

            // Seven attachments with a chunk size of 3 go in three calls, 3 + 3 + 1, and keep
            // their order.
            Assert.Equal(new[] { 3, 3, 1 }, message.AttachmentChunks.Select(c => c.Count));
            Assert.Equal(Enumerable.Range(1, 7).Select(i => i.ToString()), message.AttachmentChunks.SelectMany(c => c).Select(a => a.PersonId));
            Assert.True(message.AttachmentsComplete);

            var three = Attachments(3);
            factory.Create(userVariables, three).Process(userVariables, three);

            // The second upload replaces the earlier chunks, and three fit in one call.
            Assert.Equal("<p>3</p>", Assert.Single(message.AttachmentChunks)[2].Html);
            Assert.True(message.AttachmentsComplete);
        }

        [Fact]
        public void StudentRecipientsGetTheirSymetroIdsFromTheServer()
        {
            var students = new SymetroDataManager(userVariables, new DocumentServerProxy()).GetAllStudents().ToList();

            Assert.Equal(new[] { "Amy Baker 1001", "Ben Carter 1002" }, students.Select(s => s.Forename + " " + s.Surname + " " + s.MemberInfo.MisID));
            Assert.All(students, s => Assert.Equal(RoleTypeEnum.Student, s.MemberInfo.RoleID));
        }
    }

    /// <summary>Exam timetables and students' reports, from the SYMETRO stand-in's sample school.</summary>
    [Collection("SYMETRO")]
    public class MessageAttachmentSymetroTests
    {
        private readonly DocumentServerProxy documentServer = new DocumentServerProxy();

        public MessageAttachmentSymetroTests()
        {
            // Set to null so no offline data path left by another test is used.
            SYMETRODataInterface.OfflineDataPath = null;
            SymetroGateway.Initialise(SymetroDataInterfaceTests.SymetroFolder);
            SymetroGateway.Reset();
            SymetroGateway.DataInterface.Login(SymetroDataInterfaceTests.User, SymetroDataInterfaceTests.Password, null);
        }

        private static MISIdAndRoleForMessage Recipient(string misId, RoleTypeEnum role, string member)
        {
            return new MISIdAndRoleForMessage { MisID = misId, RoleID = role, Member = member };
        }

        [Fact]
        public void ExamTimetablesArePagesForTheCandidatesAmongStudentRecipients()
        {
            // The sample data has exactly one default or future season.
            var season = Assert.Single(ExamTimetableBuilder.GetDefaultAndFutureExamSeasonsFromSYMETRO());
            Assert.Equal("Summer 2027", season.SeasonName);
            var students = new List<MISIdAndRoleForMessage>
            {
                Recipient("1001", RoleTypeEnum.Student, "Amy Baker"),
                Recipient("1003", RoleTypeEnum.Student, "Chloe Davies"),
                Recipient("1004", RoleTypeEnum.Student, "Dan Evans"),
            };
            string validationText;

            // A student with no exam entries, Amy here, is dropped and named in validationText. A
            // page follows for each remaining candidate.
            var pages = ExamTimetableBuilder.GetExamTimetablesForStudents(false, out validationText, students, season.SeasonID, "", false);

            Assert.Equal(new[] { "1003", "1004" }, pages.Select(p => p.PersonId));
            Assert.Contains("removed from the list", validationText);
            Assert.EndsWith("Amy Baker", validationText);
            var chloe = pages[0].Html;
            Assert.Contains("<title>Individual candidate timetable for Chloe Davies</title>", chloe);
            Assert.Contains(">Seat</td>", chloe);
            Assert.Contains(">English Literature Paper 1</td>", chloe);
            Assert.Contains(">B1</td>", chloe);
            // Each page covers one candidate only.
            Assert.DoesNotContain("Dan Evans", chloe);

            students.Add(Recipient("2001", RoleTypeEnum.Teacher, "John Smith"));
            // One non-student recipient makes the whole call return null and lists them.
            Assert.Null(ExamTimetableBuilder.GetExamTimetablesForStudents(false, out validationText, students, season.SeasonID, "", false));
            Assert.Contains("not students:" + Environment.NewLine + Environment.NewLine + "John Smith" + Environment.NewLine, validationText);
        }

        [Fact]
        public void StudentsReportComesFromTheDocumentServerTryingTheLegalNameSecond()
        {
            // No UserVariables: the report lookup uses only the document server.
            var manager = new SymetroDataManager(null, documentServer);
            var amy = new StudentDao(documentServer) { Forename = "Amy", Surname = "Baker", MemberInfo = Recipient("1001", RoleTypeEnum.Student, "Amy Baker") };
            var ben = new StudentDao(documentServer) { Forename = "Ben", Surname = "Carter", MemberInfo = Recipient("1002", RoleTypeEnum.Student, "Ben Carter") };

            var amysReport = manager.GetSymetroReport(amy, "Autumn Report 2026", VariableAttachmentType.AssessmentManagerIndividualReport);
            var bensProfile = manager.GetSymetroReport(ben, "Autumn Profile 2026", VariableAttachmentType.SamplerAssessmentReport);
            var bensMissingReport = manager.GetSymetroReport(ben, "Autumn Report 2026", VariableAttachmentType.AssessmentManagerIndividualReport);

            Assert.Equal("Autumn Report 2026 - Amy Baker", amysReport.Name);
            Assert.Equal("%PDF-1.4 Talvenia sample report for Amy Baker", Encoding.UTF8.GetString(amysReport.BinarySerialisedReport));
            // Ben's profile is found under his legal name, Benjamin. The name order depends on the
            // attachment type.
            Assert.Equal("Ben Carter - Autumn Profile 2026", bensProfile.Name);
            Assert.Equal("%PDF-1.4 Talvenia sample report for Benjamin Carter", Encoding.UTF8.GetString(bensProfile.BinarySerialisedReport));
            // When neither name has the report, Name still uses the legal name and the bytes are
            // null.
            Assert.Equal("Autumn Report 2026 - Benjamin Carter", bensMissingReport.Name);
            Assert.Null(bensMissingReport.BinarySerialisedReport);
        }
    }
}
