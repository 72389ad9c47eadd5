using LorleNo.WebServices;
using Talvenia.DesktopSecurity;
using Talvenia.DesktopSecurity.Login;
using Talvenia.DesktopSecurity.Login.Models;
using Talvenia.Security;

namespace LorleNo.Screens.Login
{
    /// <summary>
    /// Talvenia.DesktopSecurity's LoginService data over the Talvenia server's accounts (wsSystemSecurity). A successful sign-in opens a
    /// session on the server for the claim being checked; its id is then in SessionID.
    /// </summary>
    public class LoginServiceDataContext : ILoginServiceDataContext
    {
        private readonly wsSystemSecurity security;
        private readonly TalveniaIdentityClaim claim;

        public LoginServiceDataContext(wsSystemSecurity security, TalveniaIdentityClaim claim)
        {
            this.security = security;
            this.claim = claim;
        }

        public int SessionID { get; private set; }

        /// <summary>
        /// Checks the claim through Talvenia.DesktopSecurity's LoginService over the server's accounts; on success the session it opened
        /// becomes the program's (UserVariables.StartSession).
        /// </summary>
        public static LoginResult SignIn(UserVariables userVariables, TalveniaIdentityClaim claim)
        {
            LoginServiceDataContext dataContext = new LoginServiceDataContext(userVariables.wsSystemSecurity, claim);
            LoginResult result = new LoginService(dataContext).Login(claim);
            if (result == LoginResult.Success)
            {
                userVariables.StartSession(new SessionCredential(claim.Username, claim.MemorableData, dataContext.SessionID));
            }
            return result;
        }

        public TalveniaIdentity GetTalveniaIdentity(string username)
        {
            return security.GetTalveniaIdentity(username);
        }

        public void OnSuccessfulTalveniaIdentityLogin(string username)
        {
            SessionID = security.SignIn(username, claim.Password, claim.MemorableData);
        }

        public void AddTalveniaIdentityLoginAttempt(string username, int loginAttempt)
        {
            security.AddTalveniaIdentityLoginAttempt(username, loginAttempt);
        }
    }
}
