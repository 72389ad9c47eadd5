using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SYMETRO.Processes
{
    /// <summary>Provides methods for validation of the signature of responses
    /// from the entitlement service, and for consistent symmetric decryption
    /// once signatures have been verified.</summary>
    public static class ResponseDecryptionService
    {
        /*
         * Enter your public key here
         */
        static string publicKey = "<RSAKeyValue><Modulus>xfW9kLhKhUzYUfOF++T+hHKd5//O9KC6sMUijTiHw3SLdHI6Lw0Muh0dItFK27p/WdXYLMc2HkylDqyJ2v1B/Q==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// UTF-16 little-endian, so the signer must have signed the UTF-16 bytes of the key string.
        /// </summary>
        private static readonly UnicodeEncoding _encoder = new UnicodeEncoding();

        /// <summary>Verifies the signature of the provided key against the configured
        /// RSA public key. If the signature is valid, symmetric decryption is performed
        /// and the result returned in decrypted form.</summary>
        /// <param name="key"></param>
        /// <param name="signature"></param>
        /// <returns></returns>
        public static string Verify(string key, string signature)
        {
            string decryptedData;

            byte[] keyBytes = _encoder.GetBytes(key);
            // Throws FormatException if the signature is not Base64.
            byte[] signatureBytes = Convert.FromBase64String(signature);

            RSACryptoServiceProvider RsaProvider = new RSACryptoServiceProvider();
            RsaProvider.FromXmlString(publicKey);
            if (RsaProvider.VerifyData(keyBytes, new SHA1CryptoServiceProvider(), signatureBytes))
            {
                // key is both the signed text and the Base64 ciphertext. The password is the
                // UTF-16 bytes of the XML string, so any edit to publicKey, even whitespace,
                // changes the derived key.
                decryptedData = symmetricDecrypt(Convert.FromBase64String(key), _encoder.GetBytes(publicKey));
            }
            else
            {
                // A failed check throws instead of returning, and AEKeyGet does not catch it.
                throw new CryptographicException(String.Format("Value {0} could not be verified against signature {1}", key, signature));
            }

            return decryptedData;
        }

        private static string symmetricDecrypt(byte[] bytesToBeDecrypted, byte[] passwordBytes)
        {
            byte[] result;
            // Rfc2898DeriveBytes rejects salts shorter than 8 bytes. The salt must equal the
            // encrypting side's.
            byte[] saltBytes = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };

            using (MemoryStream ms = new MemoryStream())
            {
                using (SymmetricAlgorithm symmetric = CryptoConstants.CreateSymmetric(passwordBytes, saltBytes))
                {
                    using (CryptoStream cs = new CryptoStream(ms, symmetric.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);
                        // Close writes the final block and strips padding, so it must come before
                        // ToArray. Bad padding throws CryptographicException here.
                        cs.Close();
                    }
                    result = ms.ToArray();
                }
            }
            return _encoder.GetString(result);
        }


    }
}
