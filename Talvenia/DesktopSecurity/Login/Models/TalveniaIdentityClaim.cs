/*
 * Plain-text login input; LoginService rejects it if any field is blank, then hashes Password and
 * MemorableData with the stored salts.
 */
namespace Talvenia.DesktopSecurity.Login.Models
{
    public class TalveniaIdentityClaim
    {
        public TalveniaIdentityClaim(string username, string password, string memorableData)
        {
            Username = username;
            Password = password;
            MemorableData = memorableData;
        }

        public string Username { get; set; }

        public string Password { get; set; }

        public string MemorableData { get; set; }
    }
}
