/*
 * ILoginService is the login entry point that LoginService implements; ILoginServiceDataContext
 * loads stored identities and records failed attempts and successful logins.
 */
using Talvenia.DesktopSecurity.Login.Models;

namespace Talvenia.DesktopSecurity.Login
{
    public interface ILoginService
    {
        LoginResult Login(TalveniaIdentityClaim claim);
    }

    public interface ILoginServiceDataContext
    {
        TalveniaIdentity GetTalveniaIdentity(string username);
        void OnSuccessfulTalveniaIdentityLogin(string username);
        /// <summary>
        /// loginAttempt is the new total count that is passed in, not an amount to add.
        /// </summary>
        void AddTalveniaIdentityLoginAttempt(string username, int loginAttempt);
    }
}
