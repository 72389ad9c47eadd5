using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Talvenia.SYMETROLinking;

namespace LorleNo
{
    /// <summary>
    /// Keeps the SYMETRO login the user asked to be remembered, encrypted (AES, key derived from the
    /// given key: the Talvenia user name in lower case and memorable data) in a file in the user's
    /// profile folder.
    /// </summary>
    public class SymetroCredentialsPersistUtility
    {
        private const string Marker = "SYMETRO";
        private readonly string file;

        public SymetroCredentialsPersistUtility(string folder)
        {
            file = Path.Combine(folder, "SymetroCredentials.dat");
        }

        public bool IsSYMETROCredentialsStored()
        {
            return File.Exists(file);
        }

        public void EncryptSYMETROCredentials(SYMETROCredentials credentials, string key)
        {
            var plain = Encoding.UTF8.GetBytes(string.Join("\n", Marker, credentials.Username, credentials.Password, credentials.UseCurrentWindowsUser));
            using (var aes = Aes.Create())
            {
                var salt = new byte[16];
                new RNGCryptoServiceProvider().GetBytes(salt);
                aes.Key = new Rfc2898DeriveBytes(key, salt, 10000).GetBytes(32);
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                using (var output = new MemoryStream())
                {
                    output.Write(salt, 0, salt.Length);
                    output.Write(aes.IV, 0, aes.IV.Length);
                    var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    output.Write(cipher, 0, cipher.Length);
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllBytes(file, output.ToArray());
                }
            }
        }

        /// <summary>
        /// The stored login, or null when none is stored or the key does not open it.
        /// </summary>
        public SYMETROCredentials DecryptSYMETROCredentials(string key)
        {
            try
            {
                var stored = File.ReadAllBytes(file);
                using (var aes = Aes.Create())
                {
                    aes.Key = new Rfc2898DeriveBytes(key, stored.Take(16).ToArray(), 10000).GetBytes(32);
                    aes.IV = stored.Skip(16).Take(16).ToArray();
                    using (var decryptor = aes.CreateDecryptor())
                    {
                        var parts = Encoding.UTF8.GetString(decryptor.TransformFinalBlock(stored, 32, stored.Length - 32)).Split('\n');
                        if (parts.Length != 4 || parts[0] != Marker)
                        {
                            return null;
                        }
                        return new SYMETROCredentials { Username = parts[1], Password = parts[2], UseCurrentWindowsUser = bool.Parse(parts[3]) };
                    }
                }
            }
            catch (CryptographicException)
            {
                return null;
            }
            catch (IOException)
            {
                return null;
            }
        }

        public void DeleteStoredSYMETROCredentials()
        {
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }
    }
}
