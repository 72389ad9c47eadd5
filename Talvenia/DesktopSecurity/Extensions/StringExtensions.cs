/*
 * Produces the salted, iterated SHA-512 hash, as uppercase hex, that is stored and compared for
 * passwords and memorable data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Talvenia.DesktopSecurity.Extensions
{
    public static class StringExtensions
    {
        public static string SHA2Hash(this string value, Byte[] salt)
        {
            StringBuilder Sb = new StringBuilder();

            UTF8Encoding enc = new UTF8Encoding();
            // UTF-8 bytes of the value followed by the salt bytes; the same pair is appended again
            // in every round below.
            byte[] encodedValue = enc.GetBytes(value).Concat(salt).ToArray();

            var sha = new SHA512CryptoServiceProvider();
            var hash = sha.ComputeHash(encodedValue);

            // The loop runs 1001 times (0 to 1000 inclusive), each time hashing the previous
            // digest followed by value plus salt; changing the count changes every stored hash.
            for (var i = 0; i <= 1000; i++)
            {
                var hashingBuffer = new Byte[hash.Length + encodedValue.Length];
                hash.CopyTo(hashingBuffer, 0);
                encodedValue.CopyTo(hashingBuffer, hash.Length);
                hash = sha.ComputeHash(hashingBuffer);
            }

            foreach (Byte b in hash)
            {
                // Two uppercase hex digits per byte turn the 64-byte digest into a 128-character
                // string, which callers compare as exact text.
                Sb.Append(b.ToString("x2").ToUpper());
            }
            return Sb.ToString();
        }
    }
}
