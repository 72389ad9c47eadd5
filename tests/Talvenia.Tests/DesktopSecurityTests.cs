using System;
using System.Collections.Generic;
using Talvenia.DesktopSecurity;
using Talvenia.DesktopSecurity.Credentials;
using Talvenia.DesktopSecurity.Credentials.Models;
using Talvenia.DesktopSecurity.Extensions;
using Talvenia.DesktopSecurity.Login;
using Talvenia.DesktopSecurity.Login.Models;
using Xunit;

namespace Talvenia.Tests
{
    // Talvenia.DesktopSecurity: hash, password policy, sign-in and credential changes through an in-test data context.
    public class DesktopSecurityTests
    {
        /// <summary>
        /// One user record backs both data contexts, so a credential change is seen by a later
        /// sign-in on the same store.
        /// </summary>
        class Store : ILoginServiceDataContext, ICredentialsServiceDataContext
        {
            public readonly TalveniaIdentity User;
            public readonly List<PreviousPassword> Previous = new List<PreviousPassword>();

            public Store(string username, string password, string memorable)
            {
                // Fixed salts keep the hashes the same on every run. The password and
                // memorable-data salts differ, so the same text stores differently in each.
                User = new TalveniaIdentity { Username = username, PasswordSalt = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, MemorableDataSalt = new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 } };
                // The record holds salted hashes, never the plain text. Sign-in and the change
                // checks match against these hashes.
                User.Password = password.SHA2Hash(User.PasswordSalt);
                User.MemorableData = memorable.SHA2Hash(User.MemorableDataSalt);
            }

            /// <summary>
            /// Any other user name gives null, and the login test expects that to be a plain
            /// Failure that counts no attempt.
            /// </summary>
            public TalveniaIdentity GetTalveniaIdentity(string username) => username == User.Username ? User : null;
            /// <summary>
            /// A successful sign-in resets the counter to zero; the test relies on this at 87.
            /// </summary>
            public void OnSuccessfulTalveniaIdentityLogin(string username) { User.LoginAttempt = 0; User.LastSeen = DateTime.Now; }
            /// <summary>
            /// The service supplies the new count; the store only records it.
            /// </summary>
            public void AddTalveniaIdentityLoginAttempt(string username, int loginAttempt) => User.LoginAttempt = loginAttempt;

            /// <summary>
            /// The history list is a copy, so nothing done to it reaches Previous.
            /// </summary>
            public CredentialHistory GetCredentialHistory(string username) => new CredentialHistory
            {
                CurrentPassword = User.Password, CurrentPasswordSalt = User.PasswordSalt,
                CurrentMemorableData = User.MemorableData, CurrentMemorableDataSalt = User.MemorableDataSalt,
                PreviousPasswords = new List<PreviousPassword>(Previous)
            };
            public void ChangePassword(string username, string newPassword, byte[] newSalt)
            {
                // The current hash and salt are archived before they are overwritten. Reversing
                // the order would archive the new password, and going back to the old one (108)
                // would pass.
                Previous.Add(new PreviousPassword { Hash = User.Password, Salt = User.PasswordSalt, DateSet = DateTime.Now });
                User.Password = newPassword;
                User.PasswordSalt = newSalt;
            }
            /// <summary>
            /// Memorable data keeps no history, so only passwords are checked against previous
            /// values.
            /// </summary>
            public void ChangeMemorableData(string username, string newMemorableData, byte[] newSalt)
            {
                User.MemorableData = newMemorableData;
                User.MemorableDataSalt = newSalt;
            }
            /// <summary>
            /// Gives back the caller's default, so which policy applies is left to the service.
            /// </summary>
            public bool UseNewPasswordPolicy(string key, long schoolId, bool defaultValue) => defaultValue;
        }

        [Fact]
        public void SHA2HashIsTheSaltedIteratedSha512()
        {
            // SHA-512 of value+salt, then 1001 rounds over hash+value+salt (computed outside .NET).
            Assert.Equal("09479FE515D541DC13ACF757CC062F5ED2CF4DCE34F4C105B556D8B8B45718B9905B0770C09646A4C57B2B264351FFD597E1DE7DAF408F0294F15E205F272C5B",
                "Passw0rd".SHA2Hash(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }));
        }

        [Fact]
        public void CredentialValidatorAppliesEachPolicy()
        {
            var validator = new CredentialValidator();
            // A value of only whitespace counts as empty.
            Assert.Equal(ValidationResultModel.EmptyCredentials, validator.IsCredentialValid(" ", true, "jsmith"));
            Assert.Equal(ValidationResultModel.Success, validator.IsCredentialValid("Long pass phrase 42!", true, "jsmith"));
            // The user name match ignores case: "JSmith" inside "xJSmith123" matches "jsmith".
            Assert.Equal(ValidationResultModel.ContainsUsername, validator.IsCredentialValid("xJSmith123", true, "jsmith"));
            // Under the new policy a long phrase with no digit fails.
            Assert.Equal(ValidationResultModel.FailedNewValidation, validator.IsCredentialValid("nodigits Here", true, "jsmith"));
            Assert.Equal(ValidationResultModel.Success, validator.IsCredentialValid("Passw0rd", false, "jsmith"));
            // Under the old policy, "!" and (71) a 16-character value both fail where "Passw0rd"
            // passes.
            Assert.Equal(ValidationResultModel.FailedOldValidation, validator.IsCredentialValid("Passw0rd!", false, "jsmith"));
            Assert.Equal(ValidationResultModel.FailedOldValidation, validator.IsCredentialValid("Passw0rd12345678", false, "jsmith"));
        }

        [Fact]
        public void LoginSucceedsFailsAndLocksAfterThreeFailures()
        {
            var store = new Store("jsmith", "Passw0rd", "Memor4ble");
            var login = new LoginService(store);

            Assert.Equal(LoginResult.Failure, login.Login(new TalveniaIdentityClaim("nobody", "Passw0rd", "Memor4ble")));
            // Empty memorable data fails without counting an attempt; the counter stays 0.
            Assert.Equal(LoginResult.Failure, login.Login(new TalveniaIdentityClaim("jsmith", "Passw0rd", "")));
            Assert.Equal(0, store.User.LoginAttempt);

            // Wrong memorable data with the right password does count.
            Assert.Equal(LoginResult.Failure, login.Login(new TalveniaIdentityClaim("jsmith", "Passw0rd", "Wrong1234")));
            Assert.Equal(1, store.User.LoginAttempt);
            Assert.Equal(LoginResult.Success, login.Login(new TalveniaIdentityClaim("jsmith", "Passw0rd", "Memor4ble")));
            Assert.Equal(0, store.User.LoginAttempt);

            // Three failures in a row lock the account.
            for (int i = 0; i < 3; i++)
                Assert.Equal(LoginResult.Failure, login.Login(new TalveniaIdentityClaim("jsmith", "Wrong1234", "Memor4ble")));
            // Once locked, even correct credentials give Locked, and that attempt is counted too:
            // 3 + 1 = 4.
            Assert.Equal(LoginResult.Locked, login.Login(new TalveniaIdentityClaim("jsmith", "Passw0rd", "Memor4ble")));
            Assert.Equal(4, store.User.LoginAttempt);
        }

        [Fact]
        public void CredentialChangesFollowTheirRules()
        {
            var store = new Store("jsmith", "Passw0rd", "Memor4ble");
            var service = new CredentialsService(store, new CredentialValidator());

            // "short1A" has 7 characters and fails the pattern.
            Assert.Equal(ChangeCredentialResult.InvalidNewCredentialPattern, service.ChangePassword("jsmith", "Passw0rd", "short1A"));
            Assert.Equal(ChangeCredentialResult.IncorrectCurrentCredential, service.ChangePassword("jsmith", "Wrong1234", "NewPassw0rd"));
            Assert.Equal(ChangeCredentialResult.CannotSetCredentialToItself, service.ChangePassword("jsmith", "Passw0rd", "Passw0rd"));
            // The password may not equal the memorable data. 105 checks the same rule from the
            // memorable-data side.
            Assert.Equal(ChangeCredentialResult.CannotSetCredentialToMatchOtherCredential, service.ChangePassword("jsmith", "Passw0rd", "Memor4ble"));
            Assert.Equal(ChangeCredentialResult.CannotSetCredentialToMatchOtherCredential, service.ChangeMemorableData("jsmith", "Memor4ble", "Passw0rd"));

            Assert.Equal(ChangeCredentialResult.Success, service.ChangePassword("jsmith", "Passw0rd", "NewPassw0rd"));
            // The old password is now in the history, so it cannot be set again.
            Assert.Equal(ChangeCredentialResult.CannotUsePreviousCredential, service.ChangePassword("jsmith", "NewPassw0rd", "Passw0rd"));
            Assert.Equal(ChangeCredentialResult.Success, service.ChangeMemorableData("jsmith", "Memor4ble", "NewMemor4ble"));

            var login = new LoginService(store);
            // After the change the old password no longer signs in.
            Assert.Equal(LoginResult.Failure, login.Login(new TalveniaIdentityClaim("jsmith", "Passw0rd", "NewMemor4ble")));
            Assert.Equal(LoginResult.Success, login.Login(new TalveniaIdentityClaim("jsmith", "NewPassw0rd", "NewMemor4ble")));
        }
    }
}
