using System;
using System.Text;
using System.Windows.Forms;
using Talvenia.General;
using System.Collections.Specialized;
using Talvenia.Messages;
using System.IO;
using Talvenia.FileHandling;

namespace Talvenia.SYMETROLinking
{
    #region Linking Share methods...
    public class FileSharing
    {

        private static Talvenia.FileHandling.AppSettingsManager genAsm;

        #region Constructors...

        /// <summary>
        /// no constructors are needed, since this class only has public static members
        /// </summary>
        private FileSharing()
        {

        }
        #endregion


        #region File handling methods...
        /// <summary>
        /// Does the talvenia plugin need to be copied over to the SYMETRO install directory
        /// </summary>
        /// <returns>true if copying is required, false otherwise</returns>
        public static bool DoesTalveniaPluginNeedToBeCopied(string SYMETROApplicationPath)
        {
            // convert driver letters into unc path names...
            SYMETROApplicationPath = Talvenia.General.Networking.ConvertNetworkDriveForUncPath(SYMETROApplicationPath);

            if (SYMETROPath != string.Empty)
            {
                string TalveniaPluginDIR = System.IO.Path.Combine(SYMETROPath, @"Plugins\PartnerLinks\iTalveniaSymetroPlugin.dll");
                if (!System.IO.File.Exists(TalveniaPluginDIR))
                {
                    ErrorHandling.fWriteErrorLog("Talvenia plugin does not exist... copying is required.");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copy the Talvenia plugin to the SYMETRO Application directory
        /// </summary>
        /// <param name="TalveniaApplicationPath">the root Talvenia Application path</param>
        /// <returns>true if sucessful</returns>
        public static bool CopyTalveniaPluginToSymeTroFolder(string TalveniaApplicationPath)
        {
            bool bSuccess = true;
            try
            {
                // convert driver letters into unc path names...
                TalveniaApplicationPath = Talvenia.General.Networking.ConvertNetworkDriveForUncPath(TalveniaApplicationPath);

                string FILENAME = "iTalveniaSymetroPlugin.dll";
                string sourceFileDirectory = General.Networking.ConvertNetworkDriveForUncPath(TalveniaApplicationPath) + @"\SYMETROPlugin";
                string SYMETROPluginDIRECTORY = SYMETROPath + @"\Plugins\PartnerLinks\";
                string sourceFile = System.IO.Path.Combine(sourceFileDirectory, FILENAME);
                ErrorHandling.fWriteInfoLog("source file: " + sourceFile);

                string destFile = System.IO.Path.Combine(SYMETROPluginDIRECTORY, FILENAME);
                ErrorHandling.fWriteInfoLog("dest file: " + destFile);

                if (!System.IO.Directory.Exists(SYMETROPath + @"\Plugins"))
                {
                    // If we've entered here, something has gone wrong. The most likely scenario
                    // Is where the App.config settings are not correct for pointing to the root SYMETRO directory
                    // Which is where it should find the plugins directory
                    ErrorHandling.fWriteErrorLog("CopyTalveniaPluginToSymeTroFolder - Entered directory not found catch");
                    throw new DirectoryNotFoundException();
                }
                if (!System.IO.File.Exists(sourceFile))
                {
                    // If we've entered here, the file is being accessed from the wrong location... 
                    // This is most probably due to the network sharing or drive mapping to different 
                    // places in the network file system.
                    ErrorHandling.fWriteErrorLog("CopyTalveniaPluginToSymeTroFolder - Entered file not found catch");
                    throw new FileNotFoundException();
                }

                // Ensure the PartnerLinks folder has been create -- if not, create it!
                if (!System.IO.Directory.Exists(SYMETROPluginDIRECTORY))
                {
                    System.IO.Directory.CreateDirectory(SYMETROPluginDIRECTORY);
                }

                System.IO.File.Copy(sourceFile, destFile, true);
                ErrorHandling.fWriteInfoLog("Plugin successfully copied.");
            }
            catch (System.UnauthorizedAccessException aee)
            {
                ErrorHandling.fWriteErrorLog("Operating system denied user access to copy plugin to SYMETRO .Net folder.");
                ErrorHandling.fWriteErrorLog(aee.Message);
                ErrorHandling.fWriteErrorLog(aee.StackTrace);
                bSuccess = false;
            }
            catch (System.IO.DirectoryNotFoundException dnfe)
            {
                ErrorHandling.fWriteErrorLog("The plugin directory could not be found.");
                ErrorHandling.fWriteErrorLog(dnfe.Message);
                ErrorHandling.fWriteErrorLog(dnfe.StackTrace);
                bSuccess = false;
            }

            catch (System.IO.FileNotFoundException fnfe)
            {
                ErrorHandling.fWriteErrorLog("Talvenia could not find iTalveniaSymetroPlugin.dll");
                ErrorHandling.fWriteErrorLog(fnfe.Message);
                ErrorHandling.fWriteErrorLog(fnfe.StackTrace);
                bSuccess = false;
            }
            catch (System.Exception eee)
            {
                ErrorHandling.fWriteErrorLog("Something went wrong while attempting copy the plugin dll.");
                ErrorHandling.fWriteErrorLog(eee.Message);
                ErrorHandling.fWriteErrorLog(eee.StackTrace);
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Function to determine whether the pulsar config file should have
        /// sections added to enable the talvenia API DLLs to be bound
        /// to the talvenia plugin dll
        /// </summary>
        /// <returns>true if we need to write sections, false if we don't</returns>
        public static bool IsWritingOfPulsarConfigDllBindingsRequired(string TalveniaApplicationPath)
        {
            // convert driver letters into unc path names...
            TalveniaApplicationPath = Talvenia.General.Networking.ConvertNetworkDriveForUncPath(TalveniaApplicationPath);

            if (SYMETROPath != string.Empty)
            {
                // check if the file exists...
                string pulsarConfigFILE = System.IO.Path.Combine(SYMETROPath, @"Pulsar.Exe.Config");
                if (!System.IO.File.Exists(pulsarConfigFILE))
                {
                    ErrorHandling.fWriteErrorLog("Pulsar.Exe.Config does not exist... Writing is required.");
                    return true;
                }
                else
                {
                    // check if the current pulsar config file is current
                    string symetroApplicationFILE = System.IO.Path.Combine(SYMETROPath, "Pulsar.Exe");

                    Talvenia.ConfigurationFile.PublisherPolicyFile pulsarConfig = new Talvenia.ConfigurationFile.PublisherPolicyFile(symetroApplicationFILE, TalveniaApplicationPath);

                    StringCollection assemblyNames = new StringCollection();
                    assemblyNames.Add("BravoNix.Processes.dll");

                    if (pulsarConfig.CreateBindings(assemblyNames))
                    {
                        // take the file on disk and read it in
                        System.Xml.XmlDocument fileOnDisk = new System.Xml.XmlDocument();
                        fileOnDisk.Load(pulsarConfigFILE);

                        // compare them... if they are the same, then we don't need to write- if not, then it's different, and we need to write
                        return !pulsarConfig.IsSame(fileOnDisk);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Write the pulsar dll bindings in the configuration file
        /// </summary>
        /// <param name="TalveniaApplicationPath"></param>
        /// <returns>true if sucessful</returns>
        public static bool WritePulsarConfigDllBindings(string TalveniaApplicationPath)
        {
            bool bSuccess = true;
            // convert driver letters into unc path names...
            TalveniaApplicationPath = Talvenia.General.Networking.ConvertNetworkDriveForUncPath(TalveniaApplicationPath);

            if (SYMETROPath != string.Empty)
            {
                Talvenia.ConfigurationFile.PublisherPolicyFile pulsarConfig =
                    new Talvenia.ConfigurationFile.PublisherPolicyFile(System.IO.Path.Combine(SYMETROPath, @"Pulsar.Exe"),
                                                                            TalveniaApplicationPath);
                ErrorHandling.fWriteErrorLog("Writing binding file to: " +
                                              System.IO.Path.Combine(SYMETROPath, @"Pulsar.Exe"));

                StringCollection assemblyNames = new StringCollection();
                assemblyNames.Add("BravoNix.Processes.dll");

                Talvenia.Security.ValidationErrors validationErrors = new Talvenia.Security.ValidationErrors();
                bSuccess = pulsarConfig.WriteFile(assemblyNames, ref validationErrors);

                if (!bSuccess)
                {
                    ErrorHandling.fWriteErrorLog(validationErrors.GenerateReadableString());
                }
            }
            return bSuccess;
        }
        #endregion

        public static AppSettingsManager GetGeneralSettingsManager()
        {
            if (genAsm == null)
            {
                string genSettingsFile = System.IO.Path.Combine(Application.StartupPath,
                                             "GeneralSettings.config");

                if (genAsm == null && System.IO.File.Exists(genSettingsFile))
                {
                    genAsm = new AppSettingsManager(Application.StartupPath, "GeneralSettings.config");
                }
            }
            return genAsm;
        }

        /// <summary>
        /// Empty string backing field
        /// </summary>
        private static string _symetroPath = string.Empty;

        /// <summary>
        /// Gets the path of the SYMETRODotNetDirectory from the symetro.ini file.
        /// </summary>
        public static string SYMETROPath
        {
            get
            {
                if (string.IsNullOrEmpty(_symetroPath))
                {
                    //Get the path from the GeneralSettings.config file first
                    if (GetGeneralSettingsManager() != null)
                    {
                        _symetroPath = GetGeneralSettingsManager().GetValue("SYMETRODotNetDirectory");
                        if (!string.IsNullOrEmpty(_symetroPath))
                        {
                            _symetroPath = Talvenia.General.Networking.ConvertNetworkDriveForUncPath(_symetroPath);
                            
                            ErrorHandling.fWriteErrorLog("SYMETRODotNetDirectory (overriden): " + _symetroPath);
                            return _symetroPath;
                        }
                    }

                    //if we didn't find GeneralSettings.config anniwhere, try to get the path from the symetro.ini

                    //first, find system windows directory
                    string winDir = Environment.GetEnvironmentVariable("windir");
                    
                    string symetroIniLocation = System.IO.Path.Combine(winDir, "SYMETRO.ini");
                    ErrorHandling.fWriteInfoLog("SYMETRO.ini location: " + symetroIniLocation);

                    // read value from file
                    HandleIni mSymetroIni = new HandleIni(symetroIniLocation);
                    _symetroPath = mSymetroIni.ReadValue("Setup", "SYMETRODotNetDirectory", string.Empty);
                    _symetroPath = Talvenia.General.Networking.ConvertNetworkDriveForUncPath(_symetroPath);
                    ErrorHandling.fWriteInfoLog("SYMETRODotNetDirectory: " + _symetroPath);
                }

                return _symetroPath;
            }
        }

        /// <summary>
        /// Gets the path of the connect.ini file from the SYMETRO directory
        /// </summary>
        public static string ConnectIniPath
        {
            get { return FindPathOfFinalConnectINI(SYMETROPath); }
        }
        /// <summary>
        /// Attempts to find the final connect.ini based upon the startpoint for the search 
        /// </summary>
        /// <param name="startPoint">area to start searching for the final connect.ini file</param>
        /// <returns>path to the connect.ini file or empty string</returns>
        private static string FindPathOfFinalConnectINI(string startPoint)
        {
            return FindPathOfFinalConnectINI(startPoint, 0);
        }

        /// <summary>
        /// Overloaded method with level.
        /// Attempts to find the final connect.ini based upon the startpoint for the search
        /// level to be set on the inital call to 0
        /// </summary>
        /// <param name="startPoint">possible location of connect.ini</param>
        /// <param name="recursionInstance">level as to how many times this method has been recursed</param>
        /// <returns>path to the connect.ini file or empty string</returns>
        private static string FindPathOfFinalConnectINI(string startPoint, int recursionInstance)
        {
            try
            {
                // increment level
                recursionInstance++;
                if (recursionInstance == 10)
                {
                    // guard ourselfs on infinate recussion, if it gets to 10, the maybe
                    // no connect.ini file or one has been deleted... should only ever be 3 or 4 deep.
                    return string.Empty;
                }
                string rootPath = SYMETROPath;

                // set path of initial connect.ini file
                string connectiniPath = System.IO.Path.Combine(startPoint, "connect.ini");
                HandleIni mConnectINI = new HandleIni(connectiniPath);

                // read value - redirect path
                string redirectPath = mConnectINI.ReadValue("SYMETROConnection", "Redirect", string.Empty);

                if (redirectPath.Length == 0)
                {
                    // there is no more redirection, the current connect.ini is the one
                    string connectINIFile = (startPoint.Length > 0) ? System.IO.Path.Combine(startPoint, "connect.ini") : string.Empty;
                    connectINIFile = Networking.ConvertNetworkDriveForUncPath(connectINIFile);
                    ErrorHandling.fWriteInfoLog("Connect.ini path: " + connectINIFile);
                    return connectINIFile;
                }
                else
                {
                    // there is another connect.ini file - recurse!
                    return FindPathOfFinalConnectINI(redirectPath, recursionInstance);
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog("Exception in FileSharing.FindPathOfFinalConnectINI: " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads the connect.ini to determine the SYMETRO connection.
        /// </summary>
        /// <returns>The type of SYMETRO connection authentication</returns>
        public static SYMETROConnectionTypeEnum ReadConnectionType()
        {
            string connectiniPath = ConnectIniPath;
            if (connectiniPath.Length == 0)
            {
                return SYMETROConnectionTypeEnum.SQL;
            }

            HandleIni mConnectINI = new HandleIni(connectiniPath);

            string connectionSetting = mConnectINI.ReadValue("SYMETROConnection", "ConnectionType", string.Empty);

            switch (connectionSetting.ToLower())
            {
                case "trusted":
                    return SYMETROConnectionTypeEnum.Trusted;
                case "trustedauto":
                    return SYMETROConnectionTypeEnum.TrustedAuto;
                default:
                    return SYMETROConnectionTypeEnum.SQL;
            }
        }

        #endregion //File sharing methods...
    }
}

namespace Talvenia.Security
{
    /// <summary>
    /// This class provides the encyption methods to meet the results
    /// of the external security review.
    /// </summary>
    public class SecurityPassword
    {
        private string _password;
        private int _salt;

        public SecurityPassword(string strPassword, int nSalt)
        {
            _password = strPassword;
            _salt = nSalt;
        }

        /// <summary>
        /// Create a random password that meets the criteria:
        /// 
        /// At least one character from [A-Z]
        /// Whole thing is alphanumeric i.e. [a-zA-Z0-9]
        /// Must have a minimum length of 3 characters
        /// </summary>
        /// <returns>a random password that meets the crtieria above.</returns>
        public static string CreateRandomPassword(int PasswordLength)
        {
            // ensure that the password meets the criteria:
            //
            // At least one character from [A-Z]
            // Whole thing is alphanumeric i.e. [a-zA-Z0-9]
            // Must have a minimum length of 3 characters

            string _allowedChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            byte[] randomBytes = new byte[PasswordLength];

            System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();

            // Fill the array with random numbers.
            rng.GetBytes(randomBytes);

            char[] chars = new char[PasswordLength];
            int allowedCharCount = _allowedChars.Length;

            for (int i = 0; i < PasswordLength; i++)
            {
                // convert the random number to a randome character from the allowed chars
                chars[i] = _allowedChars[(randomBytes[i] % allowedCharCount)];
            }

            return new string(chars);
        }

        /// <summary>
        /// Create a random strong password that meets the criteria:
        /// 
        /// At least one character from [A-Z]
        /// At least one character from [0-9]
        /// Whole thing is alphanumeric i.e. [a-zA-Z0-9]
        /// Must have a minimum length of 3 characters
        /// </summary>
        /// <returns>a random password that meets the crtieria above.</returns>
        public static string CreateRandomStrongPassword(int PasswordLength)
        {
            // ensure that the password meets the criteria:
            //
            // At least one character from [A-Z]
            // Whole thing is alphanumeric i.e. [a-zA-Z0-9]
            // Must have a minimum length of 3 characters

            if (PasswordLength < 3)
            {
                throw new ArgumentException();
            }

            string _allowedChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            byte[] randomBytes = new byte[PasswordLength];

            System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();

            // Fill the array with random numbers.
            rng.GetBytes(randomBytes);

            char[] chars = new char[PasswordLength];
            int allowedCharCount = _allowedChars.Length;

            for (int i = 0; i < PasswordLength; i++)
            {
                // convert the random number to a randome character from the allowed chars
                chars[i] = _allowedChars[(randomBytes[i] % allowedCharCount)];
            }

            return new string(chars);
        }

        /// <summary>
        /// Create a random number which is at least size of minimumNumber with a length of idealLength
        /// </summary>
        /// <param name="minimumNumber">the minimum number that can be returned</param>
        /// <param name="idealLength">the ideal length of the returned number</param>
        /// <returns></returns>
        public static int CreateRandomNumber(int minimumNumber, int idealLength)
        {
            string validchars = "0123456789";
            byte[] randomBytes = new byte[idealLength];

            System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();

            // Fill the array with random numbers.
            rng.GetBytes(randomBytes);

            char[] chars = new char[idealLength];
            int allowedCharCount = validchars.Length;

            for (int i = 0; i < idealLength; i++)
            {
                // convert the random number to a randome character from the allowed chars
                chars[i] = validchars[(randomBytes[i] % allowedCharCount)];
            }

            int res = Convert.ToInt32(new string(chars));

            if (res < minimumNumber)
            {
                res = SecurityPassword.CreateRandomNumber(minimumNumber, idealLength);
            }

            return res;
        }

        /// <summary>
        /// Create a random salt value for the use in creating salted password hashes
        /// </summary>
        /// <returns>a random salt value</returns>
        public static int CreateRandomSalt()
        {
            // Random byte array
            byte[] ssalt = new byte[4];    // Create a salt
            System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();

            // Fill the array with random numbers.
            rng.GetBytes(ssalt);

            return ((int)ssalt[0] << 24) + ((int)ssalt[1] << 16) + ((int)ssalt[2] << 8) + (int)ssalt[3];
        }

        /// <summary>
        /// Encypting the password, using the salt
        /// </summary>
        /// <returns></returns>
        public string ComputeSaltedHash()
        {
            System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
            byte[] bytes = asciiEncoding.GetBytes(_password);

            byte[] saltx = new byte[4];
            saltx[0] = (byte)(_salt >> 24);
            saltx[1] = (byte)(_salt >> 16);
            saltx[2] = (byte)(_salt >> 8);
            saltx[3] = (byte)_salt;

            // Create a new salted_plain-text
            byte[] saltedPassword = new byte[bytes.Length + saltx.Length];
            System.Array.Copy(bytes, 0, saltedPassword, 0, bytes.Length);
            System.Array.Copy(saltx, 0, saltedPassword, bytes.Length, saltx.Length);

            // Create a new cipher-text
            System.Security.Cryptography.SHA1 sha1 = System.Security.Cryptography.SHA1.Create();
            byte[] hashBytes = sha1.ComputeHash(saltedPassword);

            return asciiEncoding.GetString(hashBytes);
        }
    }
}
