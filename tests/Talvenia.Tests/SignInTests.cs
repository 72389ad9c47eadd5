using System.Collections.Generic;
using System.Linq;
using Talvenia.Entities;
using System.Windows.Forms;
using LorleNo;
using LorleNo.Screens.Login;
using TalveniaServer;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>Sign-in, and launch with a session, against the server stand-in.</summary>
    [Collection("Server")]
    public class SignInTests
    {
        private readonly UserVariables userVariables;

        public SignInTests(ServerFixture server)
        {
            server.Reset();
            // A fresh UserVariables on the reset store, so no session carries over from another
            // test.
            userVariables = server.CreateUserVariables();
        }

        private frmSignIn SignIn(string user, string password, string memorableData)
        {
            frmSignIn form = new frmSignIn(userVariables);
            form.Show();
            form.Controls["txtUserName"].Text = user;
            form.Controls["txtPassword"].Text = password;
            form.Controls["txtMemorableData"].Text = memorableData;
            ((Button)form.Controls["cmdSignIn"]).PerformClick();
            return form;
        }

        [Fact]
        public void RightDetailsOpenASessionOnTheServer()
        {
            using (frmSignIn form = SignIn("schooladmin", "Admin2026", "Memorable1"))
            {
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Session session = Assert.Single(Server.Store.Sessions);
                Assert.Equal(session.SessionID, userVariables.Credential.SessionID);
                Assert.Equal("schooladmin", userVariables.Credential.UserName);
                Assert.Equal(1, userVariables.intUserRole);
                Assert.Equal(8234001, userVariables.SchoolLADDCSFCode);
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedAndCounted()
        {
            using (frmSignIn form = SignIn("teacher01", "Teacher2027", "Memorable2"))
            {
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.Contains("not correct", form.Controls["lblMessage"].Text);
                Assert.Empty(Server.Store.Sessions);
                // The failed attempt is counted on the account, and no session is opened.
                Assert.Equal(1, Server.Store.FindAccount("teacher01").Identity.LoginAttempt);
            }
        }

        [Fact]
        public void ThreeFailuresLockTheAccount()
        {
            // After three failures, the next attempt is refused with a "locked" message.
            for (int i = 0; i < 3; i++) SignIn("teacher01", "Wrong" + i, "Memorable2").Dispose();
            using (frmSignIn form = SignIn("teacher01", "Teacher2026", "Memorable2"))
            {
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.Contains("locked", form.Controls["lblMessage"].Text);
                Assert.Empty(Server.Store.Sessions);
            }
        }

        [Fact]
        public void LaunchWithAKnownSessionSkipsSignIn()
        {
            int sessionId = Server.Store.OpenSession("teacher01", "Memorable2").SessionID;
            Assert.True(Program.StartSessionFromArguments(new[] { "teacher01", "Memorable2", sessionId.ToString() }, userVariables));
            Assert.Equal(sessionId, userVariables.Credential.SessionID);
            Assert.Equal(3, userVariables.intUserRole);
        }

        [Fact]
        public void LaunchWithAnUnknownSessionNeedsSignIn()
        {
            int sessionId = Server.Store.OpenSession("teacher01", "Memorable2").SessionID;
            // Gives an ID that was not issued, at most 99999999. For example, 42 becomes 43. A
            // refused launch starts no session, so UserName stays null.
            Assert.False(Program.StartSessionFromArguments(new[] { "teacher01", "Memorable2", (sessionId % 99999999 + 1).ToString() }, userVariables));
            Assert.Null(userVariables.Credential.UserName);
        }

        [Fact]
        public void IntegrationTokenIsIssuedToTheSessionsUser()
        {
            int sessionId = Server.Store.OpenSession("schooladmin", "Memorable1").SessionID;
            Assert.True(Program.StartSessionFromArguments(new[] { "schooladmin", "Memorable1", sessionId.ToString() }, userVariables));
            // The service returns a serialised token, which is read back with the session's
            // serializer.
            IntegrationToken token = userVariables.SCSerialization.Deserialize(
                userVariables.wsSystemSecurity.GetSimpleIntegrationToken(userVariables.objCredentials, "Online Reporting")) as IntegrationToken;
            // The store maps the token to user 1 and the integration name "Online Reporting".
            Assert.Equal(new KeyValuePair<long, string>(1, "Online Reporting"), Server.Store.IntegrationTokens[token.Token]);
            Assert.Equal(1, token.UserId);
            Assert.Contains("{1}", token.Url);
        }
    }
}
