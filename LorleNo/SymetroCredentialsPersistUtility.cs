using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Talvenia.SYMETROLinking;

namespace LorleNo
{
    /// <summary>
    /// Keeps the user's SYMETRO credentials in a file of the user's profile, encrypted (AES) with a key the caller gives
    /// (the Talvenia user name and memorable data), so only the same Talvenia user can read them back.
    /// </summary>
    public class SymetroCredentialsPersistUtility
    {
        private readonly string filePath;

        public SymetroCredentialsPersistUtility(string filePath)
        {
            this.filePath = filePath;
        }

        public bool IsSYMETROCredentialsStored()
        {
            return File.Exists(filePath);
        }

        public void EncryptSYMETROCredentials(SYMETROCredentials credentials, string key)
        {
            // A new random salt on every save, so the same key and credentials give a different
            // file each time. The salt is written in clear beside the cipher because decryption
            // needs it to derive the same Key and IV.
            byte[] salt = new byte[16];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider()) rng.GetBytes(salt);
            // Three fields joined by "\n" in a fixed order: user name, password, then "1" or "0".
            // DecryptSYMETROCredentials splits on the same character and reads them back by
            // position.
            byte[] plain = Encoding.UTF8.GetBytes(string.Join("\n", credentials.Username, credentials.Password, credentials.UseCurrentWindowsUser ? "1" : "0"));
            using (Aes aes = CreateAes(key, salt))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                // File layout is the Base64 salt, a newline, then the Base64 cipher. Any earlier
                // file is overwritten.
                File.WriteAllText(filePath, Convert.ToBase64String(salt) + "\n" + Convert.ToBase64String(cipher));
            }
        }

        /// <summary>The stored credentials, or null when they can't be read with this key.</summary>
        public SYMETROCredentials DecryptSYMETROCredentials(string key)
        {
            try
            {
                string[] stored = File.ReadAllText(filePath).Split('\n');
                byte[] cipher = Convert.FromBase64String(stored[1]);
                using (Aes aes = CreateAes(key, Convert.FromBase64String(stored[0])))
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    string[] values = Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length)).Split('\n');
                    return new SYMETROCredentials { Username = values[0], Password = values[1], UseCurrentWindowsUser = values[2] == "1" };
                }
            }
            catch (Exception ex) when (ex is CryptographicException || ex is FormatException || ex is IndexOutOfRangeException || ex is IOException)
            {
                // A wrong key normally fails the padding check (CryptographicException). A damaged
                // file gives FormatException or IndexOutOfRangeException, and a missing file gives
                // an IOException. Any other exception still propagates.
                return null;
            }
        }

        public void DeleteStoredSYMETROCredentials()
        {
            if (File.Exists(filePath)) File.Delete(filePath);
        }

        private static Aes CreateAes(string key, byte[] salt)
        {
            Aes aes = Aes.Create();
            // Key and IV both come from one PBKDF2 stream over the key and salt with 10000
            // iterations. Changing the iteration count or the byte counts makes existing files
            // unreadable.
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(key, salt, 10000))
            {
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
            }
            return aes;
        }
    }
}
