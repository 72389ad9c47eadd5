/*
 * ICredentialsService holds the change operations that CredentialsService implements, and
 * ICredentialsServiceDataContext is the store it reads credential history from and writes new
 * hashes and salts to.
 */
using System;
using Talvenia.DesktopSecurity.Credentials.Models;

namespace Talvenia.DesktopSecurity.Credentials
{
    public interface ICredentialsService
    {
        ChangeCredentialResult ChangePassword(string username, string currentCredential, string newCredential);
        ChangeCredentialResult ChangeMemorableData(string username, string currentCredential, string newCredential);
    }

    public interface ICredentialsServiceDataContext
    {
        CredentialHistory GetCredentialHistory(string username);
        /// <summary>
        /// newPassword gets the hex hash string rather than plain text, stored with the salt that
        /// produced it.
        /// </summary>
        void ChangePassword(string username, string newPassword, Byte[] newSalt);
        void ChangeMemorableData(string username, string newMemorableData, Byte[] newSalt);
        bool UseNewPasswordPolicy(string key, Int64 schoolId, bool defaultValue);
    }
}
