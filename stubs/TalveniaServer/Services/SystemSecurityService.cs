using System;
using System.Collections.Generic;
using LorleNo;
using LorleNo.WebServices;
using Talvenia.Entities;
using Talvenia.DesktopSecurity;

namespace TalveniaServer
{
    /// <summary>
    /// Stands in for the Talvenia server's wsSystemSecurity web service: accounts, sign-in sessions and integration tokens.
    /// </summary>
    [SoapService("wsSystemSecurity")]
    public partial class SystemSecurityService : SoapService
    {
        public TalveniaIdentity GetTalveniaIdentity(string username)
        {
            Account account = Store.FindAccount(username);
            if (account == null) return null;
            TalveniaIdentity identity = account.Identity;
            return new TalveniaIdentity
            {
                Username = identity.Username,
                PasswordSalt = identity.PasswordSalt,
                Password = identity.Password,
                MemorableDataSalt = identity.MemorableDataSalt,
                MemorableData = identity.MemorableData,
                LoginAttempt = identity.LoginAttempt,
                LastSeen = identity.LastSeen,
            };
        }

        public void AddTalveniaIdentityLoginAttempt(string username, int loginAttempt)
        {
            Account account = Store.FindAccount(username);
            if (account != null) account.Identity.LoginAttempt = loginAttempt;
        }

        /// <summary>Checks the credentials itself and opens a session; a locked account or a wrong value is refused.</summary>
        public int SignIn(string username, string password, string memorableData)
        {
            Account account = Store.CheckSignIn(username, password, memorableData);
            if (account == null)
                throw new Exception("The user name, password or memorable data is not correct, or the account is locked.");
            account.Identity.LoginAttempt = 0;
            account.Identity.LastSeen = DateTime.Now;
            return Store.OpenSession(username, memorableData).SessionID;
        }

        /// <summary>
        /// A serialized IntegrationToken: a new one-off token for the user and application, and the address (a format
        /// string taking the user id and the token) where the web application takes it.
        /// </summary>
        public string GetSimpleIntegrationToken(object[] credentials, string application)
        {
            string token = Guid.NewGuid().ToString("N");
            Store.IntegrationTokens[token] = new KeyValuePair<long, string>(Account.Id, application);
            return new SCSerialization().Serialize(new IntegrationToken
            {
                UserId = Account.Id,
                Token = token,
                Url = Server.BaseAddress + Uri.EscapeDataString(application) + "?user={0}&token={1}",
            });
        }

        public UserDetails GetUserDetails(object[] credentials)
        {
            return new UserDetails { UserRole = Account.Role, SchoolLADDCSFCode = School.LADDCSFCode };
        }
    }
}
