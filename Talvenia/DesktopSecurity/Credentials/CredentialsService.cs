/*
 * Changes a user's password or memorable data once the new value passes the old-policy pattern,
 * the supplied current value matches, and the new value clashes with none of the user's other
 * stored hashes; only then is a freshly salted hash stored. Both change methods load one
 * CredentialHistory from the data context and compare values by re-hashing each candidate with the
 * relevant stored salt through SHA2Hash. The checks run in a fixed order, so the result names the
 * first one that failed, and the data context's write method is reached only when every check
 * passes.
 */
using System;
using System.Linq;
using System.Text;
using Talvenia.DesktopSecurity.Credentials.Models;
using Talvenia.DesktopSecurity.Extensions;
using System.Security.Cryptography;

namespace Talvenia.DesktopSecurity.Credentials
{
    public class CredentialsService : ICredentialsService
    {
        private ICredentialsServiceDataContext dataContext;
        private CredentialValidator credentialValidator;

        public CredentialsService(ICredentialsServiceDataContext dataContext, CredentialValidator credentialValidator)
        {
            this.dataContext = dataContext;
            this.credentialValidator = credentialValidator;
        }

        public ChangeCredentialResult ChangeMemorableData(string username, string currentCredential, string newCredential)
        {
            // Validation always uses IsPatternValid (8 to 15 letters and digits, no spaces or
            // symbols), and it runs before any data lookup, so an invalid pattern is reported even
            // for a wrong current value.
            if (credentialValidator.IsPatternValid(newCredential) != ValidationResultModel.Success)
            {
                return ChangeCredentialResult.InvalidNewCredentialPattern;
            }

            var credentialHistory = dataContext.GetCredentialHistory(username);
            // The supplied current value, hashed with the stored salt, must equal the stored hash;
            // on a mismatch no check on the new value runs.
            if (credentialHistory.CurrentMemorableData != currentCredential.SHA2Hash(credentialHistory.CurrentMemorableDataSalt))
            {
                return ChangeCredentialResult.IncorrectCurrentCredential;
            }

            if (newCredential.SHA2Hash(credentialHistory.CurrentMemorableDataSalt) == credentialHistory.CurrentMemorableData)
            {
                return ChangeCredentialResult.CannotSetCredentialToItself;
            }

            // Hashing with the password's salt tells whether the new memorable data equals the
            // current password, which is refused so the two credentials stay different.
            if (newCredential.SHA2Hash(credentialHistory.CurrentPasswordSalt) == credentialHistory.CurrentPassword)
            {
                return ChangeCredentialResult.CannotSetCredentialToMatchOtherCredential;
            }

            // A new salt on each change means the stored hash string changes even when an equal
            // value is hashed.
            var newSalt = GenerateSalt();
            dataContext.ChangeMemorableData(username, newCredential.SHA2Hash(newSalt), newSalt);
            return ChangeCredentialResult.Success;
        }

        public ChangeCredentialResult ChangePassword(string username, string currentPassword, string newPassword)
        {
            if (credentialValidator.IsPatternValid(newPassword) != ValidationResultModel.Success)
            {
                return ChangeCredentialResult.InvalidNewCredentialPattern;
            }

            var credentialHistory = dataContext.GetCredentialHistory(username);
            if (credentialHistory.CurrentPassword != currentPassword.SHA2Hash(credentialHistory.CurrentPasswordSalt))
            {
                return ChangeCredentialResult.IncorrectCurrentCredential;
            }

            if (newPassword.SHA2Hash(credentialHistory.CurrentPasswordSalt) == credentialHistory.CurrentPassword)
            {
                return ChangeCredentialResult.CannotSetCredentialToItself;
            }

            // Each history entry has its own salt, so the new password is hashed once per entry;
            // an empty list lets the change through.
            if (credentialHistory.PreviousPasswords.Where(p => p.Hash == newPassword.SHA2Hash(p.Salt)).Any())
            {
                return ChangeCredentialResult.CannotUsePreviousCredential;
            }

            // The same cross-check as in ChangeMemorableData, run the other way: the new password
            // must not equal the current memorable data.
            if (credentialHistory.CurrentMemorableData == newPassword.SHA2Hash(credentialHistory.CurrentMemorableDataSalt))
            {
                return ChangeCredentialResult.CannotSetCredentialToMatchOtherCredential;
            }

            var newSalt = GenerateSalt();
            dataContext.ChangePassword(username, newPassword.SHA2Hash(newSalt), newSalt);
            return ChangeCredentialResult.Success;
        }

        /// <summary>
        /// Fills 8 bytes from the cryptographic random generator; callers store it next to the hash
        /// it was used to produce.
        /// </summary>
        public Byte[] GenerateSalt()
        {
            Byte[] salt = new Byte[8];
            using (RNGCryptoServiceProvider RNG = new RNGCryptoServiceProvider())
            {
                RNG.GetBytes(salt);
            }

            return salt;
        }
    }
}
