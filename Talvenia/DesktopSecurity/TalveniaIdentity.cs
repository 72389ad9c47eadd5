/*
 * Stored account record read by LoginService: hex hashes with their salts, and the failed-attempt
 * count that causes lockout at three.
 */
using System;

namespace Talvenia.DesktopSecurity
{
    public class TalveniaIdentity
    {
        public string Username { get; set; }
        public Byte[] PasswordSalt { get; set; }
        public string Password { get; set; }
        public Byte[] MemorableDataSalt { get; set; }
        public string MemorableData { get; set; }
        public int LoginAttempt { get; set; }
        public DateTime LastSeen { get; set; }
    }
}
