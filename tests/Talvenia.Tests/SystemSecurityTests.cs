using System.Web.Services.Protocols;
using LorleNo.WebServices;
using Xunit;

namespace Talvenia.Tests
{
    [Collection("Server")]
    public class SystemSecurityTests
    {
        private readonly ServerFixture server;

        public SystemSecurityTests(ServerFixture server)
        {
            this.server = server;
            server.Reset();
        }

        [Fact]
        public void SignInOpensASessionTheServerKnows()
        {
            wsSystemSecurity security = new wsSystemSecurity(server.Url("wsSystemSecurity"));
            int sessionId = security.SignIn("schooladmin", "Admin2026", "Memorable1");
            UserDetails details = security.GetUserDetails(new object[] { "schooladmin", sessionId, "Memorable1" });
            Assert.Equal(1, details.UserRole);
            Assert.Equal(8234001, details.SchoolLADDCSFCode);
            SoapException refused = Assert.Throws<SoapException>(() => security.GetUserDetails(new object[] { "schooladmin", sessionId + 1, "Memorable1" }));
            Assert.Contains("session", refused.Message);
        }
    }
}
