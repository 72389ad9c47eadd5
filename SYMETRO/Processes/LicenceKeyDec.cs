using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Collections;

namespace SYMETRO.Processes
{

    /// <summary>
    /// Registered COM clients depend on this interface GUID and the dual dispatch layout, so
    /// changing either breaks callers that are already compiled against it.
    /// </summary>
    [Guid("CAC51B23-56EB-4EC2-889B-673224CC1025")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILicenceKeyDec
    {              
        /// <summary>
        /// Late-bound callers invoke decoding by dispatch ID 1. The decoded results are then read
        /// back through the properties below.
        /// </summary>
        [DispId(1)]
        void IDecodeKey();
        string InputLicence{get; set;}
        string ErrorMessage{get; set;}
        string DfeNumber{get; set;}
        DateTime DecodedExpiry{get; set;}
        int Census{get; set;}
        int Assessment{get; set;}
        int FMS{get; set;}
        int SYMETRO7LOCKOUT{get; set;}
        int FMSLOCKOUT{get; set;}
        int IsDexRequired{get; set;}
        int DexRequirementOverride{get; set;}
    }
       
    // ReSharper disable once InconsistentNaming
    public class  LicenceKeyDec : ILicenceKeyDec
    {
        // ReSharper disable InconsistentNaming
        
        private const string KEY_PASSWORD_PART1 = "<KEY_PASSWORD_PART1>";
        private const string KEY = "3456";
        
        private int[] intKey;
        private string[,] matrixLetter;
        private int matrixRow;
        private int matrixColumn;

        private const int KEYSIZE = 128;
        private const int DERIVATION_ITERATIONS = 1000;
        
        public String InputLicence { get; set;}
        public string ErrorMessage { get; set;}
        public string DfeNumber { get; set;}
        public DateTime DecodedExpiry { get; set; }
        public int Census { get;  set; }
        public int Assessment { get; set; }
        public int FMS { get; set; }
        public int SYMETRO7LOCKOUT { get; set; }
        public int FMSLOCKOUT { get; set; }
        public int IsDexRequired { get; set; }
        public int DexRequirementOverride { get; set; }

        // Decodes the licence keys. Originally from the Silverlight control version. 
        public void IDecodeKey()
        {
            string err, dfe;
            DateTime exp;
            int cen, ass, fms, sim, lock_fms, rIsDexRequired, rDexRequirementOverride;

            // The bool result is discarded, so COM callers must treat a non-empty ErrorMessage as
            // failure. Exceptions from malformed keys reach the caller unchanged.
            DecodeKey(InputLicence, out err, out dfe, out exp, out cen, out ass, out fms, out sim, out lock_fms, out rIsDexRequired, out rDexRequirementOverride);
            this.ErrorMessage = err;
            this.DfeNumber = dfe;
            this.DecodedExpiry = exp;
            this.Census = cen;
            this.Assessment = ass;
            this.FMS = fms;
            this.SYMETRO7LOCKOUT = sim;
            this.FMSLOCKOUT = lock_fms;
            this.IsDexRequired = rIsDexRequired;
            this.DexRequirementOverride = rDexRequirementOverride;
        }
        
        // Method to decode the licence keys
        public bool DecodeKey(String inputLicence, out string errorMessage, out string dfeNumber, out DateTime decodedExpiry, out int census, out int assessment, out int fms, out int symetro7lockout, out int fmslockout, out int isDexRequired, out int dexRequirementOverride)
        {
            // Initialise the out values
            errorMessage = "";
            dfeNumber = "";
            // This early default is the expiry reported whenever decoding fails or the key format
            // is rejected.
            decodedExpiry = Convert.ToDateTime("1800-01-01");
            census = 0;
            assessment = 0;
            fms = 0;
            symetro7lockout = 0;
            fmslockout = 0;
            isDexRequired = 0;
            dexRequirementOverride = 0;

            // A 19-character key is the short format, four groups of four joined by hyphens. Keys
            // of 88 or more characters use the encrypted format, and every other length is
            // rejected. A null input throws here.
            if(inputLicence.Length != 19)
            {
                if (inputLicence.Length >= 88)
                { 
                    // Remove the shield value from the licence key and create new password 
                    string shieldValue = inputLicence.Substring(5, 8);
                    // The shield value is the 8 characters at positions 5 to 12. Removing them
                    // leaves a Base64 string, for example 88 - 8 = 80 characters, which is at most
                    // 60 bytes.
                    inputLicence = inputLicence.Remove(5, 8);
                    string newKeyPassword = KEY_PASSWORD_PART1 + shieldValue;

                    // The plain text must hold at least 10 pipe-separated fields, or the indexing
                    // below throws. Field 2 is never read. A wrong shield value usually makes the
                    // PKCS7 padding check throw.
                    string[] decryptedValues = symmDecrypt(inputLicence, newKeyPassword).Split('|');
                    dfeNumber = decryptedValues[0];
                    // ParseExact throws unless the date is exactly in dd/MM/yyyy form.
                    decodedExpiry = DateTime.ParseExact((decryptedValues[1]), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    // Only the text "1" turns a flag on. Any other value gives 0.
                    census = decryptedValues[3] == "1" ? 1 : 0;
                    assessment = decryptedValues[4] == "1" ? 1 : 0; ;
                    fms = decryptedValues[5] == "1" ? 1 : 0;
                    symetro7lockout = decryptedValues[6] == "1" ? 1 : 0;
                    fmslockout = decryptedValues[7] == "1" ? 1 : 0;
                    isDexRequired = decryptedValues[8] == "1" ? 1 : 0;
                    dexRequirementOverride = decryptedValues[9] == "1" ? 1 : 0;
                }
                else
                {
                    //If the length is not correct then return the error and break out
                    errorMessage = "Invalid Licence Key entered";
                }
            }
            else
            {

                // Remove the separators
                string licenceKeyNoSeperators = inputLicence.Replace("-", "");
                // Decrypted the first part of the licence key
                string decryptedString = decrypt(licenceKeyNoSeperators);
                // Extract and strip the checksum from the decrypted data
                string extractedChecksum = decryptedString.Substring((decryptedString.Length) - 3, 3);

                // Validate the checksum
                if (calcChecksum(decryptedString.Substring(0, decryptedString.Length - 3)) != extractedChecksum)
                {
                    //If the checksum is incorrect then return the error and break out
                    errorMessage = "Invalid Licence Key entered";
                }
                else
                {
                                     
                    // Expected result is a 6 digit hex string, convert this to a number
                    dfeNumber = Convert.ToInt32("0x" + decryptedString.Substring(0, 6), 16).ToString();

                    // Decode the date then 2010/01/01 is added.
                    int exp_date = Convert.ToInt32("0X" + decryptedString.Substring(6, 4), 16);
                    // Four hex digits allow 0 to 65535 days after the base date. For example,
                    // "0E10" is 3600 days later.
                    decodedExpiry = new DateTime(2010,1,1).AddDays(exp_date);

                    // Decode the usage string and return the usage options
                    int usageStringExtracted = Convert.ToInt32(decryptedString.Substring(10, 1)[0]);
                    if (usageStringExtracted < 65)
                    {
                        // Codes below 'A' are shifted up by 42, so '5' (53) becomes 95 and then 30
                        // after subtracting 65. Letters map directly: 'F' becomes 5.
                        usageStringExtracted = usageStringExtracted + 42;
                    }
                    usageStringExtracted = usageStringExtracted - 65;
                    // Only bits 1 to 16 are read, and higher bits are ignored. For example, 5 sets
                    // census and fms, and 30 sets assessment, fms, symetro7lockout and fmslockout.
                    if ((usageStringExtracted & 1) > 0)
                    {
                        census = 1;
                    }
                    if ((usageStringExtracted & 2) > 0)
                    {
                        assessment = 1;
                    }
                    if ((usageStringExtracted & 4) > 0)
                    {
                        fms = 1;
                    }
                    if ((usageStringExtracted & 8) > 0)
                    {
                        symetro7lockout = 1;
                    }
                    if ((usageStringExtracted & 16) > 0)
                    {
                        fmslockout = 1;
                    }
                }

            }
            // Returns true when decoding failed.
            return errorMessage != "";
        }
        
        // Calculate checksum - 3 character checksum using a Fletcher-16 style algorithm (modulo 255). Fletcher-16 check sum and has a warning that it cannot detect if a character is missing at the start of a input.
        // https://rosettacode.org/wiki/Fletcher%27s_checksum#C
        // http://stackoverflow.com/questions/8050722/fletchers-checksum-algorithm-in-c  
        // http://stackoverflow.com/questions/24092460/does-fletchers-checksum-depends-on-the-content-order 
        string calcChecksum(string baseString)
        {
            ulong sum1, sum2, mod;
            int blockSize = 1;  
            // The modulus is 255. Both running sums stay below it, so each fits in one byte.
            mod =  (ulong)Math.Pow(2, (8)) - 1;  
            // Convert the string into a bytearray
            byte[] inputAsBytes = Encoding.ASCII.GetBytes(baseString);
           
            sum1 = sum2 = 0;
            foreach (var block in blockify(inputAsBytes, blockSize))
            {
                sum1 = (sum1 + block) % mod;
                sum2 = (sum2 + sum1) % mod;
            }
            // sum2 forms the high byte and sum1 the low byte. The first three hex digits are kept.
            // For example, "AB" gives sums 131 and 196, which is "C483", so the result is "C48".
            return (sum1 + (sum2 * (mod+1))).ToString("X4").Substring(0,3); //Produces a 3 digit result
        }
        
        // this splits the data into blocks and converts each block into a ulong
        IEnumerable<ulong> blockify(byte[] inputAsBytes, int blockSize)
        {
            int i = 0;
            ulong inputAsInteger = 0;
            while (i < inputAsBytes.Length)
            {
                // Bytes are packed big-endian into the ulong. A block size of 1 yields each byte
                // on its own, and a short final block is still yielded.
                inputAsInteger = (inputAsInteger << 8) | inputAsBytes[i++];  
                if (i % blockSize == 0 || i == inputAsBytes.Length)
                {
                    yield return inputAsInteger;  
                    inputAsInteger = 0;
                }
            }
        }

        // Decrypt Licence keys - Old method to a Columnar Transposition Keyword used on the silverlight control - '3456'
        string decrypt(string cipherText)
        {
            // Create the clear matrix			
            clearMatrix();
            // Columns are always four
            matrixColumn = KEY.Length;
            // Calculate required rows based on the cipher length
            if (cipherText.Length % KEY.Length != 0)
            {
                // A 19-character key leaves 16 characters, which fill the 4 x 4 matrix exactly.
                matrixRow = (cipherText.Length / KEY.Length) + 1;
            }
            else
            {
                matrixRow = cipherText.Length / KEY.Length;
            }
            // Redefine the matrix
            matrixLetter = new string[matrixRow, matrixColumn];

            // Fill the matrix with the cipher text letters
            int index = 0;
            // The matrix is filled down each column and read across each row. For example,
            // "ABCDEFGHIJKLMNOP" reads back as "AEIMBFJNCGKODHLP".
            for (int column = 0; column < matrixColumn; column++)
            {
                for (int row = 0; row < matrixRow; row++)
                {
                    matrixLetter[row, column] = cipherText.Substring(index, 1);
                    index++;
                }
            }

            // Create the holder string
            string outputString = "";

            // Convert the key to an integer array
            intKey = new int[KEY.Length];
            for (int i = 0; i < KEY.Length; i++)
            {
                intKey[i] = int.Parse(KEY.Substring(i, 1));
            }

            // Read 
            for (int row = 0; row < matrixRow; row++)
            {
                // The reading order relies on the key digits being distinct and consecutive from
                // their minimum. For '3456' this visits the columns in order 0, 1, 2, 3.
                int minAddition = 0;
                for (int col = 0; col < matrixColumn; col++)
                {
                    int minValue = getMin() + minAddition;
                    int index2 = getIndexOfMin(minValue);
                    outputString += matrixLetter[row, index2];
                    minAddition++;
                }
            }
            return outputString;
        }

        // Clear the matrix
        void clearMatrix()
        {
            for (int row = 0; row < matrixRow; row++)
            {
                for (int col = 0; col < matrixColumn; col++)
                {
                    matrixLetter[row, col] = " ";
                }
            }
        }

        // Return index of item in the array, just like index of in C++ or C#
        int getIndexOfMin(int min)
        {
            int returnResult = 0;
            for (int i = 0; i < intKey.Length; i++)
            {
                if (min == intKey[i])
                {
                    // The last match wins, and 0 is returned when nothing matches.
                    returnResult = i;
                }
            }
            return returnResult;
        }

        // Gets the minimum value from the array, just like min() in C++ or C#.
        int getMin()
        {
            // 100 exceeds any single key digit, so the first digit always replaces it.
            int returnResult = 100;
            foreach (int item in intKey)
            {
                if (returnResult > item)
                {
                    returnResult = item;
                }
            }
            return returnResult;
        }

        // New admin key method
        private string symmDecrypt(string key, string keyPassword)
        {
            // The key is encoded 
            byte[] fullCipher = Convert.FromBase64String(key);

            // Convert part to byte[]
            //This is your salt for the decryption process that is part of the key
            byte[] saltBytes = fullCipher.Take(KEYSIZE / 8).ToArray();

            //This is the IV – initialization vector that is added to each block in the AES process
            byte[] ivBytes = fullCipher.Skip(KEYSIZE / 8).Take(KEYSIZE / 8).ToArray();

            //this is the actual cipher text associated with this encryption which is the rest of the input string you submit
            byte[] cipherTextBytes = fullCipher.Skip((KEYSIZE / 8) * 2).Take(fullCipher.Length - ((KEYSIZE / 8) * 2)).ToArray();

            // New way to create key bytes
            using (Rfc2898DeriveBytes keyBytes = new Rfc2898DeriveBytes(keyPassword, saltBytes, DERIVATION_ITERATIONS))
            {
                // Get the key bytes to create the symmetric key
                var symmKeyBytes = keyBytes.GetBytes(KEYSIZE / 8);
                // The 16-byte PBKDF2 key with 1000 iterations and the 128-bit block together give
                // AES-128 in CBC mode. All of these settings must match the encrypting side.
                using (var symmetricKey = new RijndaelManaged())
                {
                    //This is just setting options for the RijndaelManager class
                    symmetricKey.BlockSize = KEYSIZE;
                    symmetricKey.Mode = CipherMode.CBC;
                    symmetricKey.Padding = PaddingMode.PKCS7;
                    using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor(symmKeyBytes, ivBytes))

                    using (MemoryStream ms = new MemoryStream(cipherTextBytes))
                    {
                        using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                        {
                            // PKCS7 plain text is always shorter than the cipher text, so this
                            // buffer is large enough for it.
                            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
                            int decryptedByteCount = cs.Read(plainTextBytes, 0, plainTextBytes.Length);
                            // close streams

                            ms.Close();
                            cs.Close();
                            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                        }
                    }
                }
            }
        }
        // ReSharper restore InconsistentNaming
    }
}
