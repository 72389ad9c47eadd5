/*
 * Checks a username, password and memorable data claim against the stored identity by hashing both
 * secrets with their stored salts. Each failed comparison, and each attempt on a locked account,
 * stores the attempt count plus one.
 */
using System;
using System.Security.Cryptography;
using Talvenia.DesktopSecurity.Extensions;
using Talvenia.DesktopSecurity.Login.Models;

namespace Talvenia.DesktopSecurity.Login
{
    public class LoginService : ILoginService
    {
        ILoginServiceDataContext dataContext;

        public LoginService(ILoginServiceDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public LoginResult Login(TalveniaIdentityClaim claim)
        {
            // A blank field fails at once, and no attempt is recorded because no identity has been
            // loaded.
            if (String.IsNullOrWhiteSpace(claim.Username) || String.IsNullOrWhiteSpace(claim.Password) || String.IsNullOrWhiteSpace(claim.MemorableData))
            {
                return LoginResult.Failure;
            }

            var Identity = dataContext.GetTalveniaIdentity(claim.Username);
            if(Identity == null)
            {
                // An unknown username also fails without recording an attempt.
                return LoginResult.Failure;
            }

            var passwordToCheck = claim.Password.SHA2Hash(Identity.PasswordSalt);
            var memorableToCheck = claim.MemorableData.SHA2Hash(Identity.MemorableDataSalt);

            // Lockout is checked before any comparison, so once the count reaches 3 even correct
            // credentials return Locked and the count keeps rising, for example from 3 to 4.
            if (Identity.LoginAttempt >= 3)
            {
                dataContext.AddTalveniaIdentityLoginAttempt(Identity.Username, Identity.LoginAttempt + 1);
                return LoginResult.Locked;
            }

            // Memorable data is compared first; starting from 0, three failures in a row bring the
            // count to 3, so the fourth try is Locked.
            if (String.Compare(Identity.MemorableData, memorableToCheck) != 0)
            {
                dataContext.AddTalveniaIdentityLoginAttempt(Identity.Username, Identity.LoginAttempt + 1);
                return LoginResult.Failure;
            }

            if (String.Compare(Identity.Password, passwordToCheck) != 0)
            {
                dataContext.AddTalveniaIdentityLoginAttempt(Identity.Username, Identity.LoginAttempt + 1);
                return LoginResult.Failure;
            }

            // Reached only when both hashes match and the count is below 3.
            dataContext.OnSuccessfulTalveniaIdentityLogin(Identity.Username);
            return LoginResult.Success;
        }
    }
}
