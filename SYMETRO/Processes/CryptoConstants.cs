/*
 * Builds the Rijndael cipher used to decrypt entitlement responses: a 256-bit key, 128-bit block,
 * CBC, with key and IV both drawn from one PBKDF2 stream over the given password and salt.
 */
using System.Security.Cryptography;

namespace SYMETRO.Processes
{
    /// <summary>Provides methods for consistent en/decryption.</summary>
    internal static class CryptoConstants
    {
        /// <summary>Creates a configured RijndaelManaged instance.</summary>
        /// <param name="passwordBytes"></param>
        /// <param name="saltBytes"></param>
        /// <returns></returns>
        public static SymmetricAlgorithm CreateSymmetric(byte[] passwordBytes, byte[] saltBytes)
        {
            SymmetricAlgorithm symmetric = new RijndaelManaged();
            symmetric.KeySize = 256;
            symmetric.BlockSize = 128;
            // Iteration count, password and salt must match the encrypting side exactly.
            var derivedPasswordBytes = new Rfc2898DeriveBytes(passwordBytes, saltBytes, 1000);
            symmetric.Key = derivedPasswordBytes.GetBytes(symmetric.KeySize / 8);
            // The IV is the next 16 bytes after the 32 key bytes, so swapping these two calls
            // changes both values.
            symmetric.IV = derivedPasswordBytes.GetBytes(symmetric.BlockSize / 8);
            symmetric.Mode = CipherMode.CBC;
            return symmetric;

        }
    }
}
