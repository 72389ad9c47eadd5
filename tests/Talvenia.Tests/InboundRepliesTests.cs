using System;
using System.Linq;
using System.Windows.Forms;
using LorleNo;
using Talvenia.Entities;
using Talvenia.Security;
using TalveniaServer;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>The replies screen and InboundMessageProcessor against the server stand-in's seeded replies.</summary>
    [Collection("Server")]
    public class InboundRepliesTests
    {
        // InboundMessageProcessor is a singleton that keeps the first UserVariables it is given, as the program has one;
        // the tests share one too and sign it in afresh after each reset of the server.
        private static UserVariables userVariables;

        private readonly InboundMessageProcessor processor;

        public InboundRepliesTests(ServerFixture server)
        {
            // Reset restores the seeded replies, so each test starts from the same rows whatever
            // the others changed.
            server.Reset();
            // Created only once, because the singleton keeps the first UserVariables it gets. A
            // new one made later would never reach the processor.
            if (userVariables == null) userVariables = server.CreateUserVariables();
            // The session id from SignIn is passed into StartSession, so signing in must come
            // first after each reset.
            int sessionId = userVariables.wsSystemSecurity.SignIn("schooladmin", "Admin2026", "Memorable1");
            userVariables.StartSession(new SessionCredential("schooladmin", "Memorable1", sessionId));
            processor = InboundMessageProcessor.GetInstance(userVariables);
        }

        /// <summary>
        /// Reads the server's own record, so the asserts see what reached the server, not the
        /// screen's copy.
        /// </summary>
        private static InboundReply Reply(long id)
        {
            return Server.Store.Replies.Single(r => r.InboundMessageID == id);
        }

        private ResponseCollection List(int fromDay, int toDay, frmInboundMessages.InboundMessagesScreenType type = frmInboundMessages.InboundMessagesScreenType.AllResponses)
        {
            // Days are in December 2026; the seeded replies fall on the 7th to the 11th.
            return processor.GetResponsesFromDatabase(new DateTime(2026, 12, fromDay), new DateTime(2026, 12, toDay), type, "");
        }

        [Fact]
        public void ScreenListsTheRangeShowsABodyAndDeletesOnTheServer()
        {
            using (frmDashboard dashboard = new frmDashboard(Program.MenuRows, userVariables))
            {
                userVariables.Dashboard = dashboard;
                dashboard.Show();
                Form screen = dashboard.OpenScreen(Program.MenuRows.Single(r => r.ScreenFormName == "frmInboundMessages"));
                ((DateTimePicker)screen.Controls["dtpStart"]).Value = new DateTime(2026, 12, 7);
                ((DateTimePicker)screen.Controls["dtpEnd"]).Value = new DateTime(2026, 12, 10);
                ((Button)screen.Controls["cmdList"]).PerformClick();

                LorleNo.Screens.Components.CommonDataGrid grid = (LorleNo.Screens.Components.CommonDataGrid)screen.Controls["grdReplies"];
                System.Data.DataTable rows = (System.Data.DataTable)grid.DataSource;
                // Replies 1001 to 1003 fall within the 7th to the 10th; 1004 on the 11th is
                // outside.
                Assert.Equal(new long[] { 1001, 1002, 1003 }, rows.Rows.Cast<System.Data.DataRow>().Select(r => (long)r["ID"]));
                Assert.Equal("Mrs Joan Carter", rows.Rows[0]["From"]);

                // Row 1 is 1002. Viewing it marks only that reply read on the server.
                grid.CurrentRowIndex = 1;
                grid.onClick();
                Assert.Equal("Thank you for the letter about the trip; Tom will be going.", screen.Controls["txtBody"].Text);
                Assert.True(Reply(1002).Read);
                Assert.False(Reply(1001).Read);

                ((Button)screen.Controls["cmdDelete"]).PerformClick();
                Assert.True(Reply(1002).Deleted);
                // The deleted reply leaves the grid's table at once.
                Assert.Equal(2, rows.Rows.Count);

                // The rows listed afresh after the action: a click on another row makes it the one the next action takes.
                grid.CurrentRowIndex = 1;
                grid.onClick();
                ((Button)screen.Controls["cmdProcessed"]).PerformClick();
                // After the delete, row 1 is 1003, which becomes processed (type 3). 1001 stays
                // type 1.
                Assert.Equal(3, Reply(1003).ReplyTypeID);
                Assert.Equal(1, Reply(1001).ReplyTypeID);
            }
            // Listed again after the screen is closed, the deleted 1002 is gone.
            Assert.Equal(new long[] { 1001, 1003 }, List(7, 10).Cast<Response>().Select(r => r.InboundMessageID));
        }

        [Fact]
        public void RangeWithNoRepliesListsNothing()
        {
            Assert.Empty(List(1, 6));
            // The end day is included whole: 1004 came in at 19:03 on the 11th.
            Assert.Equal(1004, List(11, 11)[0].InboundMessageID);
        }

        [Fact]
        public void BodyLoadsOnFirstViewExceptForMessageTypesTwoAndFive()
        {
            ResponseCollection replies = List(7, 11);
            // 1004 is a text reply; 1003 is an attendance reply.
            Response text = replies.Get(1004);
            Response attendance = replies.Get(1003);
            // "NOTLOADED" marks a body not yet fetched.
            Assert.Equal("NOTLOADED", text.MessageBody);
            processor.GetBody(ref text);
            processor.GetBody(ref attendance);
            Assert.Equal("Please could you call me about the parents' evening times.", text.MessageBody);
            Assert.Equal("NOTLOADED", attendance.MessageBody);
        }

        [Fact]
        public void ReplyTypeChangesReachTheServer()
        {
            List(7, 11).SelectResponse(1001);
            // An all-responses toggle moves 1001 from type 1 to type 2.
            processor.ToggleAttendanceNotAttendance(frmInboundMessages.InboundMessagesScreenType.AllResponses);
            Assert.Equal(2, Reply(1001).ReplyTypeID);

            // Replies to process are the attendance replies still of type 2; processing one takes it off that list.
            ResponseCollection toProcess = List(7, 11, frmInboundMessages.InboundMessagesScreenType.ProcessResponses);
            Assert.Equal(new long[] { 1001, 1003 }, toProcess.Cast<Response>().Select(r => r.InboundMessageID));
            toProcess.SelectResponse(1003);
            processor.ToggleAttendanceProcessedNotProcessed();
            Assert.Equal(3, Reply(1003).ReplyTypeID);
            // The processor's own list drops 1003 in place, with no new query.
            Assert.Equal(new long[] { 1001 }, processor.Responses.Cast<Response>().Select(r => r.InboundMessageID));

            List(7, 11).SelectResponse(1002);
            processor.ToggleProcessedNotProcessedForNonAttendanceMessages();
            // A non-attendance reply toggles to type 4.
            Assert.Equal(4, Reply(1002).ReplyTypeID);
        }
    }
}
