using System;
using System.Linq;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;

namespace SYMETRO.Processes
{
    /// <summary>
    /// Sets up and performs the crytographic protections around the API call
    /// </summary>
    public static class HeaderHash
    {
        /// <summary>
        /// Set up a pre-shared salt.
        /// </summary>
        private const string AuspiciousData = "<PRE_SHARED_SALT>";
        /// <summary>
        /// Header names must match what the server reads.
        /// </summary>
        private const string HashHeaderName = "X-ESS-RequestID";
        private const string HashAdminSecurity = "X-ESS-AdminSecurityKey";
        public static string ErrorMessage { get; private set; }

        /// <summary>
        /// Returns false when the header is missing, the hash differs or anything throws.
        /// Exceptions are recorded in ErrorMessage.
        /// </summary>
        internal static bool VerifyHeader(HttpRequestHeaders headers, string verificationString)
        {
            bool result = false;
            try
            {
                //Generate a hash using the verification string and the pre-shared salt. The salt needs to match the server.
                var shaM = GetHash(verificationString, AuspiciousData);
                //Get the license key from the client server
                if (headers.TryGetValues(HashHeaderName, out var apiValue))
                {

                    // Only the first header value is compared. A null value throws on Trim, which
                    // the catch turns into false.
                    var value = apiValue.FirstOrDefault();
                    //Compare keys and return state. 
                    result = shaM == value.Trim();
                }

            }
            catch (Exception e)
            {
                ErrorMessage = e.Message;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Gives the same value that CreateHeader sends in the admin header for the same key.
        /// </summary>
        public static string GetSecurityKey(string key)
        {
            return GetHash(key, AuspiciousData);
        }


        // This is a unique value which will be enough to prove that we know the verification string
        // and that we know the salt (value of AuspiciousData above). Standard issues around rainbow
        // attacks mean that we use a salt as a key to avoid people guessing the verification 
        // strings
        public static bool CreateHeader(HttpRequestHeaders headers, string verificationString, string adminSecurityKey)
        {
            // A null argument makes GetHash throw. That exception lands in the catch, so the
            // method returns false with ErrorMessage set.
            bool result = false;
            try
            {
               
                //Generate hash as before
                var shaM = GetHash(verificationString, AuspiciousData);
                //and get and store in the key
                headers.Add(HashHeaderName, shaM);

                //create security management key as well
                var managementHash = GetHash(adminSecurityKey, AuspiciousData);
                headers.Add(HashAdminSecurity, managementHash);

                result = true;
            }
            catch (Exception e)
            {
                ErrorMessage = e.Message;
                result = false;

            }
            return result;
        }

     

        /// <summary>
        /// Returns Base64(SHA256(SHA256(UTF8(body)) + UTF8(salt))), always 44 characters for 32
        /// bytes. The salt is appended after the inner hash, and the server must use the same
        /// order.
        /// </summary>
        internal static string GetHash(string body, string salt)
        {
         
            using (SHA256 sha256 = SHA256.Create() )
            {
              
                //Convert to SHA256 hash including the pre-Shared Salt
                byte[] source = sha256.ComputeHash(Encoding.UTF8.GetBytes(body))
                    .Concat(Encoding.UTF8.GetBytes(salt)).ToArray();

                //Get Base64 string
                return Convert.ToBase64String(sha256.ComputeHash(source));
            }
        }

    }
}
