/*
 * Holds a user's stored credentials as hex hash strings, each paired with the salt that produced
 * it, so CredentialsService can re-hash candidates and compare them.
 */
using System;
using System.Collections.Generic;

namespace Talvenia.DesktopSecurity.Credentials.Models
{
    public class CredentialHistory
    {
        public string CurrentMemorableData { get; set; }
        public Byte[] CurrentMemorableDataSalt { get; set; }

        public string CurrentPassword { get; set; }
        public Byte[] CurrentPasswordSalt { get; set; }

        /// <summary>
        /// CredentialsService checks only the Hash and Salt of these entries.
        /// </summary>
        public List<PreviousPassword> PreviousPasswords { get; set; }
    }

    public class PreviousPassword
    {
        public string Hash { get; set; }
        public Byte[] Salt { get; set; }
        public DateTime DateSet { get; set; }
    }
}
