/*
 * Reads people's details from the SYMETRO library and turns them into Talvenia values such as
 * LinkedPerson records, PostalAddress objects and display strings. The static connection code
 * loads or prompts for credentials, then gets a database signature and initialises the shared
 * Login object on worker threads while the UI thread keeps pumping messages. It keeps the
 * signature in static fields so later calls can skip logging in again. The instance methods read
 * pupils, pre-admission applicants, employees and contacts, caching the last loaded record of each
 * kind and reloading only when a different person ID is asked for. Pre-admission pupils are read
 * through a cached application search instead of the student record, and most read failures are
 * logged or reported through HandleSYMETROException instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorleNo.SIMSUI;
using System.IO;
using System.Threading;
using Talvenia.General;
using Talvenia.Entities;
using Talvenia.SchoolMembers;
using Talvenia.SYMETROLinking;
using SYMETRO.Processes;
using SYMETRO.Entities;
using SYMETRO.Entities.Admissions;
using System.Data;
using SYMETRO.Processes.Admissions;
using Application = System.Windows.Forms.Application;
using MessageBox = Talvenia.General.MessageBox;

namespace LorleNo.SYMETROLinking
{
    public class ImportData
    {
        /// <summary>
        /// Cached employee process. The employee methods reload it only when the requested person
        /// ID differs from the one held, so consecutive calls for one employee share a single load.
        /// </summary>
        EditEmployee _ee;
        /// <summary>
        /// Cached read-only student process shared by every student method. It is loaded as of
        /// DateTime.Now the first time an ID is asked for, then reused and not refreshed while
        /// later calls ask for the same ID.
        /// </summary>
        EditStudentInformationReadOnly _esi;
        /// <summary>
        /// Last contact populated. It is shared by the contact, phone and addressee methods and by
        /// the Person overloads of PopulateEmailAddress and PopulateMobileNumber;
        /// FindStudentContact sets it to null before it searches.
        /// </summary>
        EditContact _editContact;
        /// <summary>
        /// Session settings given to the constructor. They supply LowestContactPriorityToImport,
        /// the stored credentials and the service that HandleSYMETROException sends its records to.
        /// </summary>
        UserVariables mUV;
        /// <summary>
        /// Created by the GetPreadmissionApplicationBrowser property. Every method that calls
        /// RetrieveApplication first walks that property's Applications, which makes sure this
        /// field is set before it is used.
        /// </summary>
        MaintainApplication _maintainApplication;
        /// <summary>
        /// Result of one application search, run on first access and kept for the life of the
        /// instance.
        /// </summary>
        ApplicationBrowser _appBrowse;

        /// <summary>
        /// Lazily filled by GetFullPersonAddressesList and GetFullPersonTelNoList and then kept, so
        /// each XML list is fetched and parsed at most once per instance.
        /// </summary>
        DataSet _personAddressList;
        DataSet _personTelNoList;

        /// <summary>
        /// Static copy of the settings, read by the parameterless worker methods
        /// GetDatabaseSignatureWrap and LoginInitWrap, which take no arguments.
        /// fEstablishConnectionToSYMETRODotNet sets it before it starts them.
        /// </summary>
        static UserVariables mUVref = null;
        /// <summary>
        /// Signature shared by all instances. -1 or 0 means there is no usable connection, which
        /// makes SetUpSYMETROLink(UserVariables) connect again. GetDatabaseSignatureWrap writes it
        /// and LoginInitWrap reads it.
        /// </summary>
        static int symetroSignatureRef = -1;
        /// <summary>
        /// Exception captured on a worker thread. The UI thread rethrows it after the thread ends,
        /// so the catch blocks of the login loop handle it as if it had been thrown there.
        /// </summary>
        static Exception LastException = null;

        /// <summary>
        /// Shared Login used by both worker methods and by fLogoutFromSYMETRODotNet. It is replaced
        /// by a new instance at the start of each connection and whenever SYMETRO rejects the
        /// credentials.
        /// </summary>
        static Login login;

        /// <summary>
        /// Only stores the settings; nothing is read from SYMETRO until a method needs it.
        /// </summary>
        public ImportData(UserVariables uv)
        {
            mUV = uv;
        }

        #region Connecting to SYMETRO
        /// <summary>
        /// Entry point that uses the dashboard as the dialog owner. Example: on the first call
        /// symetroSignatureRef is -1, so a full connection runs and the signature it returns, say
        /// 17, is cached. The next call sees 17 with credentials still present and returns true
        /// without contacting SYMETRO.
        /// </summary>
        public static bool SetUpSYMETROLink(UserVariables mUV)
        {
            // symetroSignatureRef stays cached across calls, so a connection is only set up again
            // when there is no positive signature or when the credentials have been cleared.
            int symetroSignature = -1;
            if (symetroSignatureRef <= 0 || mUV.SYMETROCredentials == null)
            {
                if (ImportData.SetUpSYMETROLink(mUV, ref symetroSignature, (Form)mUV.Dashboard))
                {
                    symetroSignatureRef = symetroSignature;
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reduces the detailed result to a bool; only ConnectionSuccess counts as true.
        /// </summary>
        public static bool SetUpSYMETROLink(UserVariables mUV, ref int symetroSignature, Form owner)
        {
            return ImportData.SetUpSYMETROLinkFullReturn(mUV, ref symetroSignature, owner) == EstablishConnectionResult.ConnectionSuccess;
        }

        /// <summary>
        /// Wraps the connection attempt with handling the user can see. A SYMETRO assembly that is
        /// missing or cannot be loaded, surfacing as FileNotFoundException or FileLoadException,
        /// becomes DotNetDLLSInaccessible. Each failure result is then logged and shown in an alert
        /// owned by owner.
        /// </summary>
        public static EstablishConnectionResult SetUpSYMETROLinkFullReturn(UserVariables mUV, ref int symetroSignature, Form owner)
        {
            EstablishConnectionResult enMessageResult = EstablishConnectionResult.UserAborted;

            // Checked before any connection attempt, so a broken local integration is reported
            // once, with the dashboard as owner, and UserAborted is returned.
            if (!mUV.IsSYMETROWorking)
            {
                MessageBox.ShowSimpleAlertBox((Form)mUV.Dashboard, "There is a problem with the SYMETRO integration. Please check that SYMETRO is working correctly on this machine.");
                return enMessageResult;
            }
            string message = "";

            if (symetroSignature == -1 || mUV.SYMETROCredentials == null)
            {
                try
                {
                    // includeUI is passed as true, so the login dialog may be shown.
                    enMessageResult = fEstablishConnectionToSYMETRODotNet(mUV, ref symetroSignature, owner, true);
                }
                catch (FileNotFoundException ex)
                {
                    ErrorHandling.fWriteErrorLog(ex.ToString());
                    enMessageResult = EstablishConnectionResult.DotNetDLLSInaccessible;
                }
                catch (FileLoadException ex)
                {
                    ErrorHandling.fWriteErrorLog(ex.ToString());
                    enMessageResult = EstablishConnectionResult.DotNetDLLSInaccessible;
                }

                // Maps each failure result to the text that is logged and shown. ConnectionSuccess
                // and any other value go to default and return with no message.
                switch (enMessageResult)
                {
                    case EstablishConnectionResult.UserAborted:
                        message = "You must enter your SYMETRO username and password in order to login. Please try again.";
                        break;
                    case EstablishConnectionResult.UserPasswordInvalid:
                        message = "You must enter your SYMETRO username and password in order to login. Please try again.";
                        break;
                    case EstablishConnectionResult.None:
                        message = "There is a problem with the SYMETRO integration, please run the Import Wizard on the Management Screen.";
                        break;
                    case EstablishConnectionResult.DotNetDLLSInaccessible:
                        try
                        {
                            message = "Talvenia has experienced a problem connecting to SYMETRO.Net. Please restart Talvenia and try again. If the problem persists, contact Talvenia Support.";
                        }
                        catch (Exception ex)
                        {
                            ErrorHandling.fWriteErrorLog(message + " " + ex.ToString());
                        }
                        break;
                    default:
                        return enMessageResult;
                }
                ErrorHandling.fWriteErrorLog(message);
                // Lets pending window messages be processed before the modal alert opens.
                Application.DoEvents();
                MessageBox.ShowSimpleAlertBox(owner, message);
                return enMessageResult;
            }
            return enMessageResult;
        }

        /// <summary>
        /// Overload that always allows the login dialog.
        /// </summary>
        public static EstablishConnectionResult fEstablishConnectionToSYMETRODotNet(UserVariables mUV, ref int symetroSignature, Form owner)
        {
            return fEstablishConnectionToSYMETRODotNet(mUV, ref symetroSignature, owner, true);
        }

        /// <summary>
        /// Does the actual login. Credentials come from encrypted storage, from memory or from the
        /// login dialog. Each pass of the loop asks SYMETRO for a database signature and then calls
        /// Init with it, both off the UI thread. The loop repeats until it succeeds, but only while
        /// includeUI is true; with no UI it makes a single pass. The caller's symetroSignature is
        /// reset to -1 and holds the new signature on success. Any result other than
        /// ConnectionSuccess deletes the stored credentials before returning.
        /// </summary>
        public static EstablishConnectionResult fEstablishConnectionToSYMETRODotNet(UserVariables mUV, ref int symetroSignature, Form owner, bool includeUI)
        {
            // The connect.ini location is filled from FileSharing.SYMETROPath only when nothing
            // has set it yet.
            if (string.IsNullOrEmpty(Cache.ConnectINIDirectoryLocation))
            {
                Cache.ConnectINIDirectoryLocation = FileSharing.SYMETROPath;
            }
            // Must be set before the worker threads start, because they read the credentials only
            // through this static.
            mUVref = mUV;
            EstablishConnectionResult enMessageResult = EstablishConnectionResult.None;
            // SYMETRO log output goes to Symetro.log in the user's profile directory.
            Cache.LogFile = Path.Combine(mUV.UserProfileDirectoryPath, "Symetro.log");

            try
            {
                if (mUV.SymetroCredentialsPersistUtility.IsSYMETROCredentialsStored())
                {
                    // The decryption key is the lower-cased Talvenia username followed by the
                    // memorable data, the same key used when the credentials are stored further
                    // down.
                    mUV.SYMETROCredentials = mUV.SymetroCredentialsPersistUtility.DecryptSYMETROCredentials(mUV.Credential.UserName.ToLower() + mUV.Credential.MemorableData);

                    // A null result discards the stored data and restarts the whole method, which
                    // then takes one of the other credential paths.
                    if (mUV.SYMETROCredentials == null)
                    {
                        mUV.SymetroCredentialsPersistUtility.DeleteStoredSYMETROCredentials();
                        return fEstablishConnectionToSYMETRODotNet(mUV, ref symetroSignature, owner, includeUI);
                    }
                    // Decrypted credentials are tried straight away: None lets the loop attempt a
                    // connection on its first pass.
                    enMessageResult = EstablishConnectionResult.None;
                }
                else if (mUV.SYMETROCredentials == null)
                {
                    mUV.SYMETROCredentials = new SYMETROCredentials();
                    enMessageResult = EstablishConnectionResult.UserPasswordInvalid;
                }

                // A Fixed connection never shows a dialog and always uses the current Windows
                // user. It resets the result to None, so a connection is attempted on the first
                // pass even when no credentials were available. A Flexi connection falls back to
                // the Windows user only when no username is held.
                var connType = FileSharing.ReadConnectionType();
                if (connType == SYMETROConnectionTypeEnum.Fixed)
                {
                    includeUI = false;
                    mUV.SYMETROCredentials.UseCurrentWindowsUser = true;
                    enMessageResult = EstablishConnectionResult.None;
                }
                else if (connType == SYMETROConnectionTypeEnum.Flexi && mUV.SYMETROCredentials.Username == string.Empty)
                {
                    mUV.SYMETROCredentials.UseCurrentWindowsUser = true;
                }

                frmLogin uiLogin = null;

                // uiLogin stays null without UI; every later use is guarded by includeUI or by a
                // null check.
                if (includeUI)
                {
                    uiLogin = new frmLogin(mUV);
                }

                symetroSignature = -1;
                // A fresh Login is created for each connection sequence and is used by both worker
                // threads.
                login = new Login();

                // Tells the loop where UserPasswordInvalid came from. On the first pass it means
                // there were no credentials, so the dialog is shown with no warning. On later
                // passes it means SYMETRO rejected the login, so a warning is shown first.
                bool firstLoginAttempt = true;

                while (enMessageResult != EstablishConnectionResult.ConnectionSuccess)
                {
                    try
                    {
                        if (includeUI)
                        {
                            Application.DoEvents();
                        }
                        // The connection is skipped only on the first pass when no credentials
                        // were available, so the dialog is shown before any attempt. Example: no
                        // stored credentials and a Flexi connection give UserPasswordInvalid with
                        // firstLoginAttempt true. This block is skipped, the dialog below opens,
                        // and the next pass connects with what the user typed.
                        if (!(enMessageResult == EstablishConnectionResult.UserPasswordInvalid && firstLoginAttempt))
                        {
                            // GetDatabaseSignature runs on a worker thread while this thread pumps
                            // window messages every 250 ms, so the UI stays responsive during a
                            // slow connection. The worker stores its result in symetroSignatureRef
                            // and any exception in LastException.
                            Thread lThread = new Thread(GetDatabaseSignatureWrap);
                            lThread.Start();
                            while (lThread.IsAlive)
                            {
                                Application.DoEvents();
                                Thread.Sleep(250);
                            }
                            // Rethrowing on this thread lets the SqlException handler below
                            // classify login failures that were raised inside the worker.
                            if (LastException != null)
                            {
                                throw LastException;
                            }

                            // Copied to the caller's ref parameter, so the checks after the try
                            // block see the new signature.
                            symetroSignature = symetroSignatureRef;

                            // Init must follow GetDatabaseSignature because it is given the
                            // signature that the first worker stored in symetroSignatureRef.
                            Thread lThread2 = new Thread(LoginInitWrap);
                            lThread2.Start();
                            while (lThread2.IsAlive)
                            {
                                Application.DoEvents();
                                Thread.Sleep(250);
                            }
                            if (LastException != null)
                            {
                                throw LastException;
                            }

                            // From here the connection counts as successful unless the school code
                            // check below cancels it.
                            Cache.ThirdPartyLogin = true;
                            enMessageResult = EstablishConnectionResult.ConnectionSuccess;
                            try
                            {
                                // A negative SchoolLADDCSFCode skips the check. Schools with
                                // RegionId 3 compare against GetDENINumber; the others compare
                                // against the trimmed LEA number followed by the trimmed school
                                // number. For example, LEANumber "123" and SchoolNumber "4567"
                                // give "1234567", which must equal SchoolLADDCSFCode.ToString().
                                if (mUV.SchoolLADDCSFCode > -1)
                                {
                                    string curSchoolLADDCSF = "";
                                    if (Cache.CurrentSchool.RegionId == 3)
                                        curSchoolLADDCSF = Cache.CurrentSchool.GetDENINumber();
                                    else
                                        curSchoolLADDCSF = Cache.CurrentSchool.LEANumber.Trim() + Cache.CurrentSchool.SchoolNumber.Trim();

                                    // A mismatch between the school code kept in Talvenia and the
                                    // one in SYMETRO cancels the login. symetroSignature is set to 0 so
                                    // that the check further down clears and deletes the stored
                                    // credentials.
                                    if (mUV.SchoolLADDCSFCode.ToString() != curSchoolLADDCSF)
                                    {
                                        MessageBox.ShowSimpleAlertBox((Form)mUV.Dashboard, "Unfortunately your school LA/DCSF code in SYMETRO: " + curSchoolLADDCSF + " is different to the one stored in Talvenia: " + mUV.SchoolLADDCSFCode.ToString() + ". You have been logged out of SYMETRO. Please contact Talvenia support for assistance.");
                                        enMessageResult = EstablishConnectionResult.UserAborted;
                                        symetroSignature = 0;
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                    catch (System.Data.SqlClient.SqlException ex)
                    {
                        // These message fragments are treated as rejected credentials. The Login
                        // object is replaced, the stored credentials are deleted, and
                        // UserPasswordInvalid sends the user to the dialog below with a warning.
                        if (ex.Message.IndexOf("reason Password Error") > -1 || ex.Message.IndexOf("Reason: Not associated with a trusted SQL Server connection") > -1 || ex.Message.IndexOf("Login failed for user") > -1
                            || ex.Message.IndexOf("is not a valid SYMETRO User") > -1 || ex.Message.IndexOf("Cannot set application role 'simsuser' because it does not exist or the password is incorrect") > -1)
                        {
                            login = new SYMETRO.Processes.Login();
                            
                            enMessageResult = EstablishConnectionResult.UserPasswordInvalid;
                            mUV.SymetroCredentialsPersistUtility.DeleteStoredSYMETROCredentials();
                        }
                        else if (ex.Message == "Login failed. The login is from an untrusted domain and cannot be used with Windows authentication.")
                        {
                            MessageBox.ShowSimpleAlertBox(owner, "Unfortunately Talvenia cannot log you into SYMETRO using the Current Windows User. This might be because you are not logged into the expected domain or because your connection type in the connect.ini is incorrect. ");
                            login = new SYMETRO.Processes.Login();
                            mUV.SYMETROCredentials = null;
                            return EstablishConnectionResult.UserAborted;
                        }
                        else
                        {
                            // Any other SQL error is logged here only when UI is allowed, then
                            // rethrown to the outer handler, which logs it, sends an error email
                            // and returns None.
                            if (includeUI)
                            {
                                ErrorHandling.fWriteErrorLog(ex.ToString());
                            }
                            throw ex;
                        }
                    }
                    // Runs both after the silent first pass and after a rejected login. Cancelling
                    // the dialog clears the credentials and returns UserAborted. OK takes the
                    // typed credentials and resets the signature to -1, so the next pass connects
                    // again.
                    if (enMessageResult == EstablishConnectionResult.UserPasswordInvalid)
                    {
                        if (!firstLoginAttempt)
                        {
                            MessageBox.ShowSimpleAlertBox(owner, "Unfortunately, the SYMETRO username and password you supplied are invalid. Please try again.");
                        }
                        firstLoginAttempt = false;

                        if (includeUI && (uiLogin.ShowDialog(owner) != DialogResult.OK))
                        {
                            mUV.SYMETROCredentials = null;
                            return EstablishConnectionResult.UserAborted;
                        }
                        if (includeUI)
                        {
                            Application.DoEvents();
                        }
                        symetroSignature = -1;
                        enMessageResult = EstablishConnectionResult.UserPasswordInvalid;
                        if (includeUI)
                        {
                            mUV.SYMETROCredentials = uiLogin.GetCredentials();
                        }
                    }
                    // A signature of 0, as set by the school code mismatch above, makes the method
                    // forget the credentials and return None. SetUpSYMETROLinkFullReturn reports
                    // None as an integration problem.
                    if (symetroSignature == 0)
                    {
                        mUV.SYMETROCredentials = null;
                        mUV.SymetroCredentialsPersistUtility.DeleteStoredSYMETROCredentials();
                        return EstablishConnectionResult.None;
                    }

                    // Credentials are encrypted and stored only after a signature has been
                    // obtained and only when the user ticked the persist option. The key is the
                    // lower-cased Talvenia username followed by the memorable data, the same key
                    // used to decrypt them.
                    if (symetroSignature > 0)
                    {
                        if(uiLogin != null && uiLogin.PersistSYMETROCredentials)
                            mUV.SymetroCredentialsPersistUtility.EncryptSYMETROCredentials(mUV.SYMETROCredentials, mUV.Credential.UserName.ToLower() + mUV.Credential.MemorableData);
                        enMessageResult = EstablishConnectionResult.ConnectionSuccess;
                    }

                    // Without UI there is no way to get new credentials, so only one pass is made.
                    // A failed pass keeps its result, for example UserPasswordInvalid, and falls
                    // through to the cleanup below.
                    if (includeUI == false)
                    {
                        break;
                    }
                }
            }
            catch (FileNotFoundException ex)
            {
                if (includeUI)
                {
                    ErrorHandling.fWriteErrorLog(ex.ToString());
                }
                enMessageResult = EstablishConnectionResult.DotNetDLLSInaccessible;
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                mUV.SendErrorEmail(ex.ToString(), "ImportData.cs", "Login");
                enMessageResult = EstablishConnectionResult.None;
            }


            // Stored credentials survive only a successful login, so credentials that fail are not
            // tried again on the next start.
            if (enMessageResult != EstablishConnectionResult.ConnectionSuccess)
            {
                mUV.SymetroCredentialsPersistUtility.DeleteStoredSYMETROCredentials();
            }

           
            return enMessageResult;
        }

        /// <summary>
        /// Logout resets the cached signature so that the next SetUpSYMETROLink connects again.
        /// </summary>
        public static void fLogoutFromSYMETRODotNet()
        {
            // Does nothing if no Login has been created in this process yet.
            if (login != null)
            {
                login.Logout();
                symetroSignatureRef = -1;
            }
        }

        /// <summary>
        /// Body of the first worker thread. LastException is cleared first, so an exception from an
        /// earlier attempt is not rethrown after a later attempt succeeds. The signature it stores
        /// is the one LoginInitWrap then uses.
        /// </summary>
        static void GetDatabaseSignatureWrap()
        {
            try
            {
                LastException = null;
                symetroSignatureRef = login.GetDatabaseSignature(mUVref.SYMETROCredentials.Username, mUVref.SYMETROCredentials.Password, "TPA1", true);
            }
            catch (Exception ex)
            {
                LastException = ex;
            }
        }

        /// <summary>
        /// Body of the second worker thread. It must run after GetDatabaseSignatureWrap has stored
        /// a signature in symetroSignatureRef, and it reports failures through LastException in the
        /// same way.
        /// </summary>
        static void LoginInitWrap()
        {
            try
            {
                LastException = null;
                login.Init(symetroSignatureRef, mUVref.SYMETROCredentials.Username, mUVref.SYMETROCredentials.Password);
            }
            catch (Exception ex)
            {
                LastException = ex;
            }
        }
        #endregion


        #region Parental Addressee and Salutation

        /// <summary>
        /// A negative personID means the person is not in SYMETRO, so defaultName is used for both
        /// values. Pre-admission pupils are read from their application instead of the student
        /// record.
        /// </summary>
        public void GetParentalAddresseeAndSalutation(int personID, string defaultName, out string ParentalAddressee, out string ParentalSalutation)
        {
            ParentalSalutation = ParentalAddressee = "";
            if (personID < 0)
            {
                ParentalAddressee = ParentalSalutation = defaultName;
                return;
            }
            // The student is loaded only when nothing is cached or a different person is held, so
            // several lookups for one pupil read SYMETRO once.
            if (_esi == null)
            {
                _esi = new EditStudentInformationReadOnly();
                _esi.Load(new SYMETRO.Entities.Person(personID), DateTime.Now);
            }
            else if (_esi.PersonID != personID)
            {
                _esi.Load(new SYMETRO.Entities.Person(personID), DateTime.Now);
            }
            // Pre-admission here also covers pupils whose admission date is still in the future.
            // No exception is caught in this method, so SYMETRO errors reach the caller.
            if(TestIfMemberIsPreAdmission(_esi, true) == false)
            {
                ParentalAddressee = _esi.Student.Addressee;
                ParentalSalutation = _esi.Student.Salutation;
                return;
            }
            else
            {
                // Walking GetPreadmissionApplicationBrowser first also creates
                // _maintainApplication, which RetrieveApplication needs. The first application
                // whose applicant has this person ID supplies the values; if none matches, both
                // outputs stay empty.
                foreach (SYMETRO.Entities.Admissions.Application application in GetPreadmissionApplicationBrowser.Applications)
                {
                    if (application.Applicant.PersonID == personID)
                    {
                        _maintainApplication.RetrieveApplication(application.ID);
                        ParentalAddressee = _maintainApplication.DetailedApplication.Addressee;
                        ParentalSalutation = _maintainApplication.DetailedApplication.Salutation;
                        return;
                    }
                }
            }
        }

        #endregion

        #region Preferred Name

        /// <summary>
        /// Returns defaultName only for a negative ID. For a real ID a failed load is logged and an
        /// empty string is returned; otherwise the employee's ChosenFullName is returned, trimmed.
        /// </summary>
        public string GetEmployeePreferredName(int personID, string defaultName)
        {
            string preferredName = string.Empty;
            try
            {
                if (personID < 0)
                {
                    return defaultName;
                }
                if (_ee == null)
                {
                    _ee = new EditEmployee();
                    _ee.Load(personID, DateTime.Today);
                }
                else if (_ee.Employee.PersonID != personID)
                {
                    _ee.Load(personID, DateTime.Today);
                }
                preferredName = _ee.Employee.ChosenFullName;
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
            }
            return preferredName.Trim();
        }
        /// <summary>
        /// Follows the same rules as GetEmployeePreferredName, using the student record. For a
        /// pre-admission pupil the preferred forename and surname from the application are joined
        /// with a space: "Sam" and "" give "Sam", while two blanks give "" and fall back to the
        /// applicant's ChosenFullName. If no application matches, the result stays empty.
        /// </summary>
        public string GetStudentPreferredName(int personID, string defaultName)
        {
            string preferredName = string.Empty;
            try
            {
                if (personID < 0)
                {
                    return defaultName;
                }
                if (_esi == null)
                {
                    _esi = new EditStudentInformationReadOnly();
                    _esi.Load(new SYMETRO.Entities.Person(personID), DateTime.Now);
                }
                else if (_esi.PersonID != personID)
                {
                    _esi.Load(new SYMETRO.Entities.Person(personID), DateTime.Now);
                }
                if (TestIfMemberIsPreAdmission(_esi, true) == false)
                {
                    preferredName = _esi.Student.ChosenFullName;
                }
                else
                {
                    foreach (SYMETRO.Entities.Admissions.Application application in GetPreadmissionApplicationBrowser.Applications)
                    {
                        if (application.Applicant.PersonID == personID)
                        {
                            _maintainApplication.RetrieveApplication(application.ID);
                            preferredName = (_maintainApplication.DetailedApplication.PreferredForenameAttribute.Value + " " + _maintainApplication.DetailedApplication.PreferredSurnameAttribute.Value).Trim();
                            if (preferredName != "")
                            {
                                break;
                            }
                            preferredName = _maintainApplication.DetailedApplication.Applicant.ChosenFullName;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
            }
            return preferredName.Trim();
        }
        #endregion

        #region Address

        /// <summary>
        /// Builds the structured fields from the first current home ("H") address and
        /// SingleLineAddress from all of them. It reads the student record, or for a pre-admission
        /// pupil the matching application. Unlike the name methods it has no shortcut for a
        /// negative ID.
        /// </summary>
        public PostalAddress GetStudentHomeAddress(int personID)
        {
            PostalAddress postalAddress = new PostalAddress();
            try
            {
                if (_esi == null)
                {
                    _esi = new EditStudentInformationReadOnly();
                    _esi.Load(new SYMETRO.Entities.Person(personID), DateTime.Now);
                }
                else if (_esi.PersonID != personID)
                {
                    _esi.Load(new SYMETRO.Entities.Person(personID), DateTime.Now);
                }
                if (!TestIfMemberIsPreAdmission(_esi, true))
                {
                    // Only addresses current at DateTime.Now are considered.
                    PersonAddressCollection addresses = _esi.Student.StudAddresses.GetCurrentAddresses(DateTime.Now);
                    int ctAdds = 0;
                    foreach (PersonAddress personAddress in addresses)
                    {
                        try
                        {
                            if (personAddress.AddressType.Code == "H")
                            {
                                ctAdds++;
                                // Only the first home address fills the separate fields. Example:
                                // Apartment "Flat 2", HouseName "Rose Court", HouseNumber "12" and
                                // Street "High Street" give Address1 "Flat 2, Rose Court" and
                                // Address2 "12 High Street". With no apartment or house name,
                                // Address1 would be empty, so the street line moves up into
                                // Address1 and Address2 is cleared.
                                if (ctAdds == 1)
                                {
                                    if (personAddress.Apartment.Length > 0)
                                    {
                                        postalAddress.Address1 += (personAddress.Apartment);
                                    }
                                    if (personAddress.HouseName.Length > 0)
                                    {
                                        if (postalAddress.Address1.Length > 0) {
                                            postalAddress.Address1 += ", ";
                                        }
                                        postalAddress.HouseName = personAddress.HouseName.ToString();
                                        postalAddress.Address1 += personAddress.HouseName;
                                    }
                                    if (personAddress.HouseNumber.Length > 0)
                                    {
                                        postalAddress.Address2 += (personAddress.HouseNumber) + ' ';
                                        postalAddress.HouseNo = personAddress.HouseNumber.ToString();
                                    }
                                    postalAddress.Address2 += (personAddress.Street);

                                    if (postalAddress.Address1.Length == 0)
                                    {
                                        postalAddress.Address1 = postalAddress.Address2;
                                        postalAddress.Address2 = string.Empty;
                                    }
                                    if (personAddress.Country != null)
                                    {
                                        postalAddress.Country = personAddress.Country.Description;
                                    }
                                    postalAddress.County = personAddress.County;
                                    postalAddress.District = personAddress.District;
                                    postalAddress.Postcode = personAddress.Postcode;
                                    postalAddress.Town = personAddress.Town;
                                    postalAddress.AddressID = personAddress.ID;
                                }
                                // Every home address, the first included, is appended to
                                // SingleLineAddress. From the second address on, a header built
                                // from the running count is inserted first, such as "-- Additional
                                // Address 2--" between blank lines.
                                if (postalAddress.SingleLineAddress.Length > 1)
                                   postalAddress.SingleLineAddress += "\r" + "\r-- Additional Address " + ctAdds.ToString() + "--\r" + "\r";
                                postalAddress.SingleLineAddress += ConvertStringArrayToCRDelimtedString(personAddress.MultiLineAddress);
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorHandling.fWriteErrorLog(ex.ToString());
                            postalAddress.SingleLineAddress = "An error occurred reading the home address.";
                        }
                    }
                }
                else
                {
                    // addresses stays null if no application matches; the loop below then throws,
                    // and the outer catch sets the error text.
                    ApplicationResidencyCollection addresses = null;
                    foreach (SYMETRO.Entities.Admissions.Application application in GetPreadmissionApplicationBrowser.Applications)
                    {
                        if (application.Applicant.PersonID == personID)
                        {
                            _maintainApplication.RetrieveApplication(application.ID);
                            addresses = (ApplicationResidencyCollection)_maintainApplication.DetailedApplication.AddressCollection;
                            break;
                        }
                    }
                    int ctAdds = 0;
                    // Same building rules as the student branch, except that HouseName and HouseNo
                    // are not copied to their own fields and AddressID comes from the residency's
                    // Address.
                    foreach (ApplicationResidency personAddress in addresses)
                    {
                        try
                        {
                            if (personAddress.AddressType.Code == "H")
                            {
                                ctAdds++;
                                if (ctAdds == 1)
                                {
                                    if (personAddress.Apartment.Length > 0)
                                    {
                                        postalAddress.Address1 += (personAddress.Apartment);
                                    }
                                    if (personAddress.HouseName.Length > 0)
                                    {
                                        if (postalAddress.Address1.Length > 0)
                                        {
                                            postalAddress.Address1 += ", ";
                                        }
                                        postalAddress.Address1 += personAddress.HouseName;
                                    }
                                    if (personAddress.HouseNumber.Length > 0)
                                    {
                                        postalAddress.Address2 += (personAddress.HouseNumber) + ' ';
                                    }
                                    postalAddress.Address2 += (personAddress.Street);

                                    if (postalAddress.Address1.Length == 0)
                                    {
                                        postalAddress.Address1 = postalAddress.Address2;
                                        postalAddress.Address2 = string.Empty;
                                    }
                                    if (personAddress.Country != null)
                                    {
                                        postalAddress.Country = personAddress.Country.Description;
                                    }
                                    postalAddress.County = personAddress.County;
                                    postalAddress.District = personAddress.District;
                                    postalAddress.Postcode = personAddress.Postcode;
                                    postalAddress.Town = personAddress.Town;
                                    postalAddress.AddressID = personAddress.Address.ID;
                                }
                                if (postalAddress.SingleLineAddress.Length > 1)
                                    postalAddress.SingleLineAddress += "\r" + "\r-- Additional Address " + ctAdds.ToString() + "--\r" + "\r";
                                postalAddress.SingleLineAddress += ConvertStringArrayToCRDelimtedString(personAddress.MultiLineAddress);
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorHandling.fWriteErrorLog(ex.ToString());
                            postalAddress.SingleLineAddress = "An error occurred reading the home address.";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                postalAddress.SingleLineAddress = "An error occurred reading the home address.";
            }
            // Trim only strips leading and trailing white space; the separators inside the text
            // are kept.
            postalAddress.SingleLineAddress = postalAddress.SingleLineAddress.Trim();
            return postalAddress;
        }

        /// <summary>
        /// Joins the lines of a multi-line address with ", " plus a carriage return, leaving out
        /// the separator before empty or null parts and before anything while the result is still
        /// empty. Example: ["12 High St", "", "Town"] gives "12 High St", then nothing for the
        /// empty part, then ", \rTown". A null array makes the foreach throw, and every caller
        /// catches that.
        /// </summary>
        static string ConvertStringArrayToCRDelimtedString(string[] multiLineString)
        {
            string result = string.Empty;

            foreach (string part in multiLineString)
            {
                if (result.Length > 0 && part != null && part.Length > 0)
                {
                    result += ", " + "\r";
                }
                result += part;
            }
            return result;
        }
        #endregion

        #region Phones

        /// <summary>
        /// Lists only telephones whose Main flag description is "Yes", as "Location: Number" joined
        /// by "; ", for example "Home: 555 0100; Mobile: 555 0199". Pre-admission pupils use the
        /// phones of the matching application, and the result is empty if none matches. Any error
        /// replaces the result with a fixed message.
        /// </summary>
        public string GetAllStudentPhoneNumbers(int personID)
        {
            string phoneNumbers = string.Empty;
            try
            {
                if (_esi == null)
                {
                    _esi = new EditStudentInformationReadOnly();
                    _esi.Load(new SYMETRO.Entities.Person(personID), DateTime.Now);
                }
                else if (_esi.PersonID != personID)
                {
                    _esi.Load(new SYMETRO.Entities.Person(personID), DateTime.Now);
                }
                TelephoneCollection telephones = null;
                if (TestIfMemberIsPreAdmission(_esi, true) == false)
                {
                    telephones = _esi.Student.Communication.Phones;
                }
                else
                {
                    foreach (SYMETRO.Entities.Admissions.Application application in GetPreadmissionApplicationBrowser.Applications)
                    {
                        if (application.Applicant.PersonID == personID)
                        {
                            _maintainApplication.RetrieveApplication(application.ID);
                            telephones = _maintainApplication.DetailedApplication.Phones;
                            break;
                        }
                    }
                }
                if (telephones != null)
                {
                    foreach (Telephone telephone in telephones.Value)
                    {
                        if (telephone.MainAttribute != null && telephone.MainAttribute.Value != null && telephone.MainAttribute.Value.Description != null && telephone.MainAttribute.Value.Description == "Yes")
                        {
                            if (phoneNumbers.Length > 0)
                            {
                                phoneNumbers += "; ";
                            }
                            phoneNumbers += (telephone.Location.Description.ToString() + ": " + telephone.Number);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                phoneNumbers = "An error occurred reading the phone number.";
            }
            return phoneNumbers.Trim();
        }

        /// <summary>
        /// Lists every contact with parental responsibility as "Relation: Name", adding " -
        /// Location: Number" when the contact has a main telephone, with entries separated by ";\r
        /// ". There is no try/catch, so SYMETRO errors reach the caller. Pre-admission pupils read
        /// the contacts of the first matching application.
        /// </summary>
        public string GetParentalResponsibilityMainContactPhoneNumber(int personID)
        {
            string parentalResponsibilityMainContact = string.Empty;
            if (_esi == null)
            {
                _esi = new EditStudentInformationReadOnly();
                _esi.Load(new SYMETRO.Entities.Person(personID), DateTime.Now);
            }
            else if (_esi.PersonID != personID)
            {
                _esi.Load(new SYMETRO.Entities.Person(personID), DateTime.Now);
            }
            if (TestIfMemberIsPreAdmission(_esi, true) == false)
            {
                foreach (SYMETRO.Entities.StudentContact contact in _esi.Student.FamilyDetails.StudentContacts.Value)
                {
                    if (contact.ParentalResponsibility == true)
                    {
                        if (parentalResponsibilityMainContact.Length > 0)
                        {
                            parentalResponsibilityMainContact += ";\r ";
                        }
                        parentalResponsibilityMainContact += contact.RelationType.DescriptionAttribute.Value + ": " + contact.ContactPerson.ChosenFullName;
                        if (contact.ContactPerson.MainTelephone != null)
                        {
                            parentalResponsibilityMainContact += " - " + contact.ContactPerson.MainTelephone.Location.Description.ToString() + ": " + contact.ContactPerson.MainTelephone.Number;
                        }
                    }
                }
            }
            else
            {
                foreach (SYMETRO.Entities.Admissions.Application application in GetPreadmissionApplicationBrowser.Applications)
                {
                    if (application.Applicant.PersonID == personID)
                    {
                        _maintainApplication.RetrieveApplication(application.ID);
                        for (int i = 0; i < _maintainApplication.DetailedApplication.Contacts.Value.Count; i++)
                        {
                            if (_maintainApplication.DetailedApplication.Contacts.Item(i).ParentalResponsibility == true)
                            {
                                if (parentalResponsibilityMainContact.Length > 0)
                                {
                                    parentalResponsibilityMainContact += ";\r ";
                                }
                                parentalResponsibilityMainContact += _maintainApplication.DetailedApplication.Contacts.Item(i).RelationType.DescriptionAttribute.Value + ": " + _maintainApplication.DetailedApplication.Contacts.Item(i).ContactPerson.ChosenFullName;
                                if (_maintainApplication.DetailedApplication.Contacts.Item(i).ContactPerson.MainTelephone != null)
                                {
                                    parentalResponsibilityMainContact += " - " + _maintainApplication.DetailedApplication.Contacts.Item(i).ContactPerson.MainTelephone.Location.Description.ToString() + ": " + _maintainApplication.DetailedApplication.Contacts.Item(i).ContactPerson.MainTelephone.Number;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            return parentalResponsibilityMainContact.Trim();
        }

        /// <summary>
        /// Uses the same selection and format as GetAllStudentPhoneNumbers, reading the employee's
        /// telephones; an error gives a fixed message instead.
        /// </summary>
        public string GetEmployeePhoneNumbers(int personID)
        {
            string phoneNumber = string.Empty;
            try
            {
                if (_ee == null)
                {
                    _ee = new EditEmployee();
                    _ee.Load(personID, DateTime.Today);
                }
                else if (_ee.Employee.PersonID != personID)
                {
                    _ee.Load(personID, DateTime.Today);
                }
                foreach (Telephone telephone in _ee.Employee.Telephones.Value)
                {
                    if (telephone.MainAttribute != null && telephone.MainAttribute.Value != null && telephone.MainAttribute.Value.Description != null && telephone.MainAttribute.Value.Description == "Yes")
                    {
                        if (phoneNumber.Length > 0)
                        {
                            phoneNumber += "; ";
                        }
                        phoneNumber += (telephone.Location.Description.ToString() + ": " + telephone.Number);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                phoneNumber = "An error occurred reading the phone numbers.";
            }
            return phoneNumber.Trim();
        }
        #endregion

        #region Employee Address

        /// <summary>
        /// Uses the same first-address and SingleLineAddress rules as GetStudentHomeAddress on the
        /// employee's addresses. Addresses with no type are skipped, and AddressID is not set.
        /// </summary>
        public PostalAddress GetEmployeeHomeAddress(int personID)
        {
            PostalAddress postalAddress = new PostalAddress();
            try
            {
                if (_ee == null)
                {
                    _ee = new EditEmployee();
                    _ee.Load(personID, DateTime.Today);
                }
                else if (_ee.Employee.PersonID != personID)
                {
                    _ee.Load(personID, DateTime.Today);
                }
                PersonAddressCollection addresses = _ee.Employee.Addresses;
                int ctAdds = 0;
                foreach (PersonAddress address in addresses)
                {
                    if (address.AddressType != null && address.AddressType.Code == "H")
                    {
                        ctAdds++;
                        if (ctAdds == 1)
                        {
                            if (address.Apartment.Length > 0)
                            {
                                postalAddress.Address1 += (address.Apartment);
                            }
                            if (address.HouseName.Length > 0)
                            {
                                if (postalAddress.Address1.Length > 0)
                                {
                                    postalAddress.Address1 += ", ";
                                }
                                postalAddress.HouseName = address.HouseName.ToString();

                                postalAddress.Address1 += address.HouseName;
                            }
                            if (address.HouseNumber.Length > 0)
                            {
                                postalAddress.Address2 += (address.HouseNumber) + ' ';
                                postalAddress.HouseNo = address.HouseNumber.ToString();
                            }
                            postalAddress.Address2 += (address.Street);

                            if (postalAddress.Address1.Length == 0)
                            {
                                postalAddress.Address1 = postalAddress.Address2;
                                postalAddress.Address2 = string.Empty;
                            }
                            if (address.Country != null)
                            {
                                postalAddress.Country = address.Country.Description;
                            }
                            postalAddress.County = address.County;
                            postalAddress.District = address.District;
                            postalAddress.Postcode = address.Postcode;
                            postalAddress.Town = address.Town;
                        }
                        if (postalAddress.SingleLineAddress.Length > 1)
                            postalAddress.SingleLineAddress += "\r" + "\r-- Additional Address " + ctAdds.ToString() + "--\r" + "\r";
                        postalAddress.SingleLineAddress += ConvertStringArrayToCRDelimtedString(address.MultiLineAddress);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                postalAddress.SingleLineAddress = "An error occurred reading the home address.";
            }
            postalAddress.SingleLineAddress = postalAddress.SingleLineAddress.Trim();
            return postalAddress;
        }
        #endregion

        #region Student Self

        /// <summary>
        /// Builds a LinkedPerson for a pre-admission pupil from the first application whose
        /// applicant has this person ID. The confirmation flags, target and ImportIn are set before
        /// the search, so a pupil with no application still comes back with them but with no name.
        /// </summary>
        public LinkedPerson GetPreadmissionStudentSelfDetailsFromSYMETRO(int personID, bool sendEmailNotification, bool sendSMSNotification, bool readSMS, bool readEmail)
        {
            LinkedPerson contact = new LinkedPerson();
            contact.SendEmailConfirmation = sendEmailNotification;
            contact.SendSMSConfirmation = sendSMSNotification;
            contact.SYMETROSchoolMemberMISID = personID;
            contact.target = Talvenia.Messages.Targets.TargetPrimaryStudent;
            contact.ImportIn = true;
            try
            {
                foreach (SYMETRO.Entities.Admissions.Application application in GetPreadmissionApplicationBrowser.Applications)
                {
                    if (application.Applicant.PersonID == personID)
                    {
                        _maintainApplication.RetrieveApplication(application.ID);

                        DetailedApplication app = _maintainApplication.DetailedApplication;
                        // Forename prefers ChosenName exactly as stored, then the trimmed
                        // Forename; if both are blank, Forename is left unset.
                        if (application.Applicant.ChosenName != null && application.Applicant.ChosenName.Trim().Length > 0)
                        {
                            contact.Forename = application.Applicant.ChosenName;
                        }
                        else if (application.Applicant.Forename != null && application.Applicant.Forename.Trim().Length > 0)
                        {
                            contact.Forename = application.Applicant.Forename.Trim();
                        }
                        contact.Surname = application.Applicant.Surname;
                        contact.SYMETROContactPersonID = application.Applicant.PersonID;

                        // With readSMS or readEmail false, these calls clear the mobile number or
                        // email address and switch that channel off.
                        PopulateMobileNumber(ref contact, app.Phones.Value, readSMS);
                        PopulateEmailAddress(ref contact, app.Emails.Value, readEmail);
                        contact.SYMETROFirstLanguage = app.HomeLanguageAttribute.Description;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The partly filled contact goes to HandleSYMETROException, so the report names
                // whoever had been read so far; the contact is still returned.
                HandleSYMETROException(ex, "Read preadmission student's own contact details from SYMETRO for the first time", "GetPreadmissionStudentSelfDetailsFromSYMETRO", contact);
            }
            return contact;
        }

        /// <summary>
        /// Reads a pupil's own details. _esi is created empty here and then loaded by the ID check
        /// that follows whenever the held ID differs. Pre-admission pupils, including those with a
        /// future admission date, are handed to GetPreadmissionStudentSelfDetailsFromSYMETRO, and
        /// its result is returned instead.
        /// </summary>
        public LinkedPerson GetStudentSelfDetailsFromSYMETRO(int personID, bool sendEmailNotification, bool sendSMSNotification, bool readSMS, bool readEmail)
        {
            LinkedPerson contact = new LinkedPerson();
            contact.SYMETROSchoolMemberMISID = personID;
            contact.SendEmailConfirmation = sendEmailNotification;
            contact.SendSMSConfirmation = sendSMSNotification;
            try
            {
                if (_esi == null)
                {
                    _esi = new EditStudentInformationReadOnly();
                }
                if (_esi.PersonID != personID)
                {
                    _esi.Load(new SYMETRO.Entities.Person(personID), DateTime.Now);
                }
                if (TestIfMemberIsPreAdmission(_esi, true))
                {
                    return GetPreadmissionStudentSelfDetailsFromSYMETRO(personID, sendEmailNotification, sendSMSNotification, readSMS, readEmail);
                }
                contact.target = Talvenia.Messages.Targets.TargetPrimaryStudent;
                contact.ImportIn = true;
                if (_esi.Student.ChosenName != null && _esi.Student.ChosenName.Trim().Length > 0)
                {
                    contact.Forename = _esi.Student.ChosenName;
                }
                else if (_esi.Student.Forename != null && _esi.Student.Forename.Trim().Length > 0)
                {
                    contact.Forename = _esi.Student.Forename.Trim();
                }
                contact.Surname = _esi.Student.Surname;
                contact.SYMETROContactPersonID = _esi.Student.PersonID;

                PopulateMobileNumber(ref contact, _esi.Student.Communication.Phones.Value, readSMS);
                PopulateEmailAddress(ref contact, _esi.Student.Communication.Emails.Value, readEmail);
            }
            catch (Exception ex)
            {
                HandleSYMETROException(ex, "Read student's own contact details from SYMETRO for the first time", "GetStudentSelfDetailsFromSYMETRO", contact);
            }
            return contact;
        }

        /// <summary>
        /// Refreshes an existing LinkedPerson for a pre-admission pupil, keyed by
        /// SYMETROContactPersonID. For an opted-out person both channels are read as off, which
        /// clears the email and mobile.
        /// </summary>
        public void GetUpdatedPreadmissionStudentSelfDetailsFromSYMETRO(ref LinkedPerson linkedPerson, bool sendEmailNotification, bool sendSMSNotification, bool readSMS, bool readEmail)
        {
            linkedPerson.SendEmailConfirmation = sendEmailNotification;
            linkedPerson.SendSMSConfirmation = sendSMSNotification;
            try
            {
                if (linkedPerson.OptOut)
                {
                    readEmail = false;
                    readSMS = false;
                }

                // SYMETROContactRemoved is set true for each application that does not match and
                // false on a match, so it ends true when no application matches; with an empty
                // list it keeps its previous value. Example: with applications for persons 5 and 9
                // and linked person 9, it becomes true after 5, then false, and the details are
                // read.
                foreach (SYMETRO.Entities.Admissions.Application application in GetPreadmissionApplicationBrowser.Applications)
                {
                    if (application.Applicant.PersonID != linkedPerson.SYMETROContactPersonID)
                    {
                        linkedPerson.SYMETROContactRemoved = true;
                        continue;
                    }
                    else
                    {
                        linkedPerson.SYMETROContactRemoved = false;
                        // For a self record the member ID is the applicant's own person ID.
                        linkedPerson.SYMETROSchoolMemberMISID = linkedPerson.SYMETROContactPersonID;

                        _maintainApplication.RetrieveApplication(application.ID);

                        DetailedApplication app = _maintainApplication.DetailedApplication;
                        if (application.Applicant.ChosenName != null && application.Applicant.ChosenName.Trim().Length > 0)
                        {
                            linkedPerson.Forename = application.Applicant.ChosenName;
                        }
                        else if (application.Applicant.Forename != null && application.Applicant.Forename.Trim().Length > 0)
                        {
                            linkedPerson.Forename = application.Applicant.Forename.Trim();
                        }
                        linkedPerson.Surname = application.Applicant.Surname;

                        PopulateMobileNumber(ref linkedPerson, app.Phones.Value, readSMS);
                        PopulateEmailAddress(ref linkedPerson, app.Emails.Value, readEmail);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                HandleSYMETROException(ex, "Update preadmission student's own contact details from SYMETRO", "GetUpdatedPreadmissionStudentSelfDetailsFromSYMETRO", linkedPerson);
            }
        }

        /// <summary>
        /// Refreshes a pupil's own LinkedPerson. SYMETROSchoolMemberMISID is set from
        /// SYMETROContactPersonID, matching how GetStudentSelfDetailsFromSYMETRO fills both from
        /// the same pupil. Pre-admission pupils are handed to the pre-admission version and the
        /// method returns.
        /// </summary>
        public void GetUpdatedStudentSelfDetailsFromSYMETRO(ref LinkedPerson linkedPerson, bool sendEmailNotification, bool sendSMSNotification, bool readSMS, bool readEmail)
        {
            linkedPerson.SendEmailConfirmation = sendEmailNotification;
            linkedPerson.SendSMSConfirmation = sendSMSNotification;
            try
            {
                if (_esi == null)
                {
                    _esi = new EditStudentInformationReadOnly();
                }
                if (_esi.PersonID != linkedPerson.SYMETROContactPersonID)
                {
                    _esi.Load(new SYMETRO.Entities.Person(linkedPerson.SYMETROContactPersonID), DateTime.Now);
                }
                linkedPerson.SYMETROSchoolMemberMISID = linkedPerson.SYMETROContactPersonID;
                if (TestIfMemberIsPreAdmission(_esi, true))
                {
                    GetUpdatedPreadmissionStudentSelfDetailsFromSYMETRO(ref linkedPerson, sendEmailNotification, sendSMSNotification, readSMS, readEmail);
                    return;
                }
                // A PersonID of -1 after loading is taken to mean the pupil no longer exists in
                // SYMETRO.
                if (_esi.PersonID == -1)
                {
                    linkedPerson.SYMETROContactRemoved = true;
                    return;
                }
                linkedPerson.SYMETROContactRemoved = false;
                // OptOut is applied only after the removal check, so a removed person keeps
                // whatever contact data it had.
                if (linkedPerson.OptOut)
                {
                    readEmail = false;
                    readSMS = false;
                }
                if (_esi.Student.ChosenName != null && _esi.Student.ChosenName.Trim().Length > 0)
                {
                    linkedPerson.Forename = _esi.Student.ChosenName;
                }
                else if (_esi.Student.Forename != null && _esi.Student.Forename.Trim().Length > 0)
                {
                    linkedPerson.Forename = _esi.Student.Forename.Trim();
                }
                linkedPerson.Surname = _esi.Student.Surname;
                PopulateMobileNumber(ref linkedPerson, _esi.Student.Communication.Phones.Value, readSMS);
                PopulateEmailAddress(ref linkedPerson, _esi.Student.Communication.Emails.Value, readEmail);
            }
            catch (Exception ex)
            {
                HandleSYMETROException(ex, "Update student's own contact details from SYMETRO", "GetUpdatedStudentSelfDetailsFromSYMETRO", linkedPerson);
            }
        }
        #endregion

        #region Person Addresses

        /// <summary>
        /// Full address list, parsed on first use from the XML returned by
        /// TPPersonContactInfo.GetXmlAddresses and kept for the life of the instance.
        /// GetPersonHomeAddress filters it by address ID.
        /// </summary>
        public DataSet GetFullPersonAddressesList
        {
            get
            {
                if (_personAddressList == null)
                {
                    _personAddressList = new DataSet();
                    StringReader sr = new StringReader(new TPPersonContactInfo().GetXmlAddresses());
                    _personAddressList.ReadXml(sr, XmlReadMode.Auto);
                }
                return _personAddressList;
            }
        }

        /// <summary>
        /// Compares address IDs only. The person's own current home address is tried first; when
        /// GetPersonHomeAddress leaves AddressID at -1, the student home address is used instead.
        /// </summary>
        public bool PersonLivesAtAddress(int personID, PostalAddress theAddress)
        {
            int personAddressID = GetPersonHomeAddress(personID).AddressID;
            if (personAddressID == -1)
            {
                personAddressID = GetStudentHomeAddress(personID).AddressID;
            }
            return theAddress.AddressID == personAddressID;
        }

        /// <summary>
        /// Reads a home address from two XML data sets: the person's address links, which give the
        /// current home address ID, and the cached full address list, which gives the address
        /// fields.
        /// </summary>
        public PostalAddress GetPersonHomeAddress(int personID)
        {
            PostalAddress postalAddress = new PostalAddress();
            try
            {
                TPPersonContactInfo personContactInfo = new TPPersonContactInfo();
                DataSet personAddresses = new DataSet();
                StringReader sr = new StringReader(personContactInfo.GetXmlPersonAddresses(personID));
                personAddresses.ReadXml(sr);
                DataSet addressList = GetFullPersonAddressesList; ;
                DataTable personAddressesTable = new DataTable();

                // Only a result with exactly one table is used; otherwise the address is returned
                // with no fields set.
                if (personAddresses.Tables.Count == 1)
                {
                    personAddressesTable = personAddresses.Tables[0];
                    postalAddress.AddressID = -1;
                    // A row is current when now lies between StartDate and EndDate. 1 January 3000
                    // is the default given to ObjectConversion.ConvertToDateTime for EndDate. The
                    // first current row of type "H" wins, and AddressID stays -1 if there is none.
                    for (int currentRow = 0; currentRow < personAddressesTable.Rows.Count; currentRow++)
                    {
                        DataRow personAddressRow = personAddressesTable.Rows[currentRow];
                        DateTime? StartDate = Convert.ToDateTime(personAddressRow["StartDate"].ToString());
                        DateTime? EndDate = ObjectConversion.ConvertToDateTime(personAddressRow["EndDate"].ToString(), new DateTime(3000, 1, 1));
                        if (DateTime.Now >= StartDate && DateTime.Now <= EndDate)
                        {
                            if (personAddressRow["AddressType"].ToString() == "H")
                            {
                                postalAddress.AddressID = Convert.ToInt32(personAddressRow["AddressId"]);
                                break;
                            }
                        }
                    }
                    if (addressList.Tables.Count == 1)
                    {
                        DataView addresses = addressList.Tables[0].DefaultView;
                        // The row filter compares AddressId with the ID as a quoted string, for
                        // example AddressId = '42'. Only the first matching row is used, and the
                        // fields stay empty when nothing matches.
                        addresses.RowFilter = "AddressId = '" + postalAddress.AddressID.ToString() + "'";
                        if (addresses.Count > 0)
                        {
                            DataRowView address = addresses[0];
                            if (address["Apartment"].ToString().Length > 0)
                            {
                                postalAddress.Address1 += address["Apartment"].ToString();
                            }
                            if (address["HouseName"].ToString().Length > 0)
                            {
                                if (postalAddress.Address1.Length > 0)
                                {
                                    postalAddress.Address1 += (", " + address["HouseName"].ToString());
                                }
                                else
                                {
                                    postalAddress.Address1 += address["HouseName"].ToString();
                                }
                                postalAddress.HouseName = address["HouseName"].ToString();
                            }
                            // Address2 is the house number followed by the street. As in the other
                            // address builders, an empty Address1 takes Address2's text and
                            // Address2 is cleared.
                            if (address["HouseNo"].ToString().Length > 0)
                            {
                                postalAddress.Address2 += address["HouseNo"].ToString();
                            }

                            postalAddress.HouseNo = address["HouseNo"].ToString();

                            if (postalAddress.Address2.Length > 0 && address[4].ToString().Length > 0)
                            {
                                postalAddress.Address2 += ", ";
                            }
                            if (address["Street"].ToString().Length > 0)
                            {
                                postalAddress.Address2 += address["Street"].ToString();
                            }
                            if (string.IsNullOrEmpty(postalAddress.Address1))
                            {
                                postalAddress.Address1 = postalAddress.Address2;
                                postalAddress.Address2 = string.Empty;
                            }
                            postalAddress.District = address["District"].ToString();
                            postalAddress.Town = address["TownOrCity"].ToString();
                            postalAddress.County = address["County"].ToString();
                            postalAddress.Postcode = address["PostCode"].ToString();
                            postalAddress.Country = address["Country"].ToString();
                            // SingleLineAddress is taken ready made from the list row, trimmed,
                            // rather than being built from the parts.
                            postalAddress.SingleLineAddress = address["SingleLineAddress"].ToString().Trim();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                postalAddress.SingleLineAddress = "An error occurred reading the home address.";
            }
            return postalAddress;
        }
        #endregion

        #region Telephone Numbers
        /// <summary>
        /// Telephone list parsed on first use from GetXmlTelephones and then cached, in the same
        /// way as GetFullPersonAddressesList.
        /// </summary>
        public DataSet GetFullPersonTelNoList
        {
            get
            {
                if (_personTelNoList == null)
                {
                    _personTelNoList = new DataSet();
                    StringReader sr = new StringReader(new TPPersonContactInfo().GetXmlTelephones());
                    _personTelNoList.ReadXml(sr, XmlReadMode.Auto);
                }
                return _personTelNoList;
            }
        }

        /// <summary>
        /// Starts with the number of the main home telephone, then appends each phone whose Main
        /// description is "Yes" as "Location: Number" after "; ". On error the text built so far is
        /// returned; unlike the other phone methods, the result is not trimmed.
        /// </summary>
        public string GetPersonMainPhoneNo(int personID)
        {
            string strPhoneNumber = string.Empty;
            try
            {
                // The contact is populated again only when a different person is held. After the
                // null branch has populated it, the ID check finds a match and does nothing.
                if (_editContact == null)
                {
                    _editContact = new EditContact();
                    _editContact.Populate(new SYMETRO.Entities.Person(personID));
                }

                if (_editContact.Contact.PersonID != personID)
                {
                    _editContact.Populate(new SYMETRO.Entities.Person(personID));
                }

                strPhoneNumber = _editContact.Contact.Phones.GetMainHome().Number;
                foreach (Telephone telephone in _editContact.Contact.Phones.Value)
                {
                    if (telephone.MainAttribute != null && telephone.MainAttribute.Value != null && telephone.MainAttribute.Value.Description != null && telephone.MainAttribute.Value.Description == "Yes")
                    {
                        if (strPhoneNumber.Length > 0)
                        {
                            strPhoneNumber += "; ";
                        }
                        strPhoneNumber += (telephone.Location.Description.ToString() + ": " + telephone.Number);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
            }
            return strPhoneNumber;
        }
        #endregion

        #region Addressee and Salutation

        /// <summary>
        /// Reads Addressee and Salutation from the cached contact. An error is logged, and any
        /// output not yet set stays an empty string.
        /// </summary>
        public void GetPersonAddresseeAndSalutation(int personID, out string Addressee, out string Salutation)
        {
            Addressee = Salutation = "";
            try
            {
                if (_editContact == null)
                {
                    _editContact = new EditContact();
                    _editContact.Populate(new SYMETRO.Entities.Person(personID));
                }

                if (_editContact.Contact.PersonID != personID)
                {
                    _editContact.Populate(new SYMETRO.Entities.Person(personID));
                }

                Addressee = _editContact.Contact.Addressee;
                Salutation = _editContact.Contact.Salutation;
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Handles a SYMETRO exception by creating the correct ErrorDescription and inserting into database to write 
        /// creation of TalveNiaSupport.ContactDetailsDataIssue record
        /// </summary>
        void HandleSYMETROException(Exception exceptionToHandle, string niceFunctionName, string fullFunctionName, LinkedPerson linkedPerson)
        {
            // The record identifies the person by both IDs and by the name held in the
            // LinkedPerson, which may be only partly filled when the error happened.
            ContactDetailsDataIssue record = new ContactDetailsDataIssue();
            record.LinkedPersonSIMSID = linkedPerson.SYMETROContactPersonID;
            record.LinkedPersonSCID = linkedPerson.SYMETROSchoolMemberMISID;
            record.MethodName = niceFunctionName;
            record.ErrorDescription = exceptionToHandle.Message;
            record.LinkedPersonName = linkedPerson.Forename + " " + linkedPerson.Surname;

            // Example log text: "Update student's own contact details from SYMETRO for Contact: A
            // B (123), Talvenia Member ID: (45)". The member ID part is added only when that ID is
            // positive.
            string logMessage = niceFunctionName + " for Contact: " + record.LinkedPersonName + " (" + record.LinkedPersonSIMSID.ToString() + ")";
            if (record.LinkedPersonSCID > 0)
            {
                logMessage += ", Talvenia Member ID: (" + record.LinkedPersonSCID.ToString() + ")";
            }

            // Exception types are matched by exact full name, so subclasses fall through
            // unchanged. A ProcessUnavailableException changes the stored description; timeouts
            // and ApplicationExceptions add their message only to the log text.
            if (exceptionToHandle.GetType().FullName == "SYMETRO.Processes.ProcessUnavailableException")
            {
                record.ErrorDescription = "Likely SYMETRO Permissions issue: " + exceptionToHandle.Message;
            }
            else if (exceptionToHandle.GetType().FullName == "SYMETRO.Entities.DatabaseExceptionTimeout")
            {
                logMessage += Environment.NewLine + Environment.NewLine + exceptionToHandle.Message;
            }
            else if (exceptionToHandle.GetType().FullName == "System.ApplicationException")
            {
                logMessage += Environment.NewLine + Environment.NewLine + exceptionToHandle.Message;
            }
            ErrorHandling.fWriteErrorLog(exceptionToHandle.ToString() + fullFunctionName + " - " + logMessage);

            // A failure to send the record is logged and not rethrown.
            try
            {
                mUV.wsSCMManagement.f0068(mUV.objCredentials, mUV.SCSerialization.Serialize(record));
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// Overload for failures that have no LinkedPerson, keyed only by a person ID; the
        /// contact-list methods use it with the pupil's ID. The long ID is cast to int for the
        /// record.
        /// </summary>
        void HandleSYMETROException(Exception exceptionToHandle, string niceFunctionName, string fullFunctionName, long linkedPersonSIMSID)
        {
            ContactDetailsDataIssue record = new ContactDetailsDataIssue();
            record.LinkedPersonSIMSID = (int)linkedPersonSIMSID;
            record.MethodName = niceFunctionName;
            record.ErrorDescription = exceptionToHandle.Message;

            string logMessage = niceFunctionName;
            if (linkedPersonSIMSID > 0)
            {
                logMessage += " for Talvenia Member ID: (" + linkedPersonSIMSID.ToString() + ")";
            }

            if (exceptionToHandle.GetType().FullName == "SYMETRO.Processes.ProcessUnavailableException")
            {
                record.ErrorDescription = "Likely SYMETRO Permissions issue: " + exceptionToHandle.Message;
            }
            else if (exceptionToHandle.GetType().FullName == "SYMETRO.Entities.DatabaseExceptionTimeout")
            {
                logMessage += Environment.NewLine + Environment.NewLine + exceptionToHandle.Message;
            }
            else if (exceptionToHandle.GetType().FullName == "System.ApplicationException")
            {
                logMessage += Environment.NewLine + Environment.NewLine + exceptionToHandle.Message;
            }
            // As in the other overload, a failure to send the record is only logged.
            try
            {
                mUV.wsSCMManagement.f0068(mUV.objCredentials, mUV.SCSerialization.Serialize(record));
            }
            catch (Exception ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
            }
        }

        #region Student Contact

        /// <summary>
        /// Builds a LinkedPerson for each of a pupil's contacts that is not in contactsToExclude
        /// and passes the priority filter, reading each contact's details through _editContact.
        /// Only a negative pupil ID counts as pre-admission here, since the admission date is not
        /// checked. Such pupils are handed to GetPreadmissionStudentContactDetailsFromSYMETRO.
        /// </summary>
        public LinkedPersonCollection GetStudentContactDetailsFromSYMETRO(int personID, Int32Collection contactsToExclude, bool onlyLookAtSpecifiedContactPriorities, bool sendEmailNotification, bool sendSMSNotification, bool readSMS, bool readEmail)
        {
            LinkedPersonCollection studentContacts = new LinkedPersonCollection();

            try
            {
                if (_esi == null)
                {
                    _esi = new EditStudentInformationReadOnly();
                }

                if (_esi.PersonID != personID)
                {
                    _esi.Load(new SYMETRO.Entities.Person(personID), DateTime.Now);
                }

                if (TestIfMemberIsPreAdmission(_esi, false) == true)
                {
                    return GetPreadmissionStudentContactDetailsFromSYMETRO(personID, contactsToExclude, onlyLookAtSpecifiedContactPriorities, sendEmailNotification, sendSMSNotification, readSMS, readEmail);
                }

                LinkedPerson contact;
                foreach (SYMETRO.Entities.StudentContact studentContact in _esi.Student.StudentContacts.Value)
                {
                    if (!contactsToExclude.ItemExists(studentContact.ContactPerson.PersonID))
                    {
                        // With the filter on, a blank priority (0) is reported as a data issue.
                        // The contact is then skipped, because 0 fails the range test below.
                        if (onlyLookAtSpecifiedContactPriorities && studentContact.Priority == 0)
                        {
                            contact = new LinkedPerson();
                            contact.Forename = studentContact.ContactPerson.Forename;
                            contact.Surname = studentContact.ContactPerson.Surname;
                            contact.SYMETROSchoolMemberMISID = personID;
                            contact.SYMETROContactPersonID = studentContact.ContactPerson.PersonID;
                            HandleSYMETROException(new ApplicationException("Priority for this student contact is blank."), "Retrieving linked people for student", "GetStudentDetailsFromSYMETRO", contact);
                        }
                        // Reads as (1 <= Priority <= LowestContactPriorityToImport) or filter off.
                        // Example: with LowestContactPriorityToImport 2, priorities 1 and 2 are
                        // imported and 3 is not. With the filter off every contact is imported,
                        // priority 0 included.
                        if (studentContact.Priority >= 1 && studentContact.Priority <= mUV.LowestContactPriorityToImport || !onlyLookAtSpecifiedContactPriorities)
                        {
                            if (_editContact == null)
                            {
                                _editContact = new EditContact();
                                _editContact.Populate(studentContact.ContactPerson);
                            }
                            if (_editContact.Contact.PersonID != studentContact.ContactPerson.PersonID)
                            {
                                _editContact.Populate(studentContact.ContactPerson);
                            }
                            contact = new LinkedPerson();
                            contact.SYMETROSchoolMemberMISID = personID;
                            contact.SendEmailConfirmation = sendEmailNotification;
                            contact.SendSMSConfirmation = sendSMSNotification;
                            contact.target = Talvenia.Messages.Targets.TargetParent;
                            contact.ImportIn = true;
                            // A contact with no forename gets its title description as Forename,
                            // so the record still has a name to show.
                            if (_editContact.Contact.Forename != null && _editContact.Contact.Forename.Trim().Length > 0)
                            {
                                contact.Forename = _editContact.Contact.Forename;
                            }
                            else if (_editContact.Contact.Title != null && _editContact.Contact.Title.Description.Trim().Length > 0)
                            {
                                contact.Forename = _editContact.Contact.Title.Description.Trim();
                            }
                            contact.Surname = _editContact.Contact.Surname;
                            contact.SYMETROContactPersonID = studentContact.ContactPerson.PersonID;

                            PopulateEmailAddress(ref contact, _editContact.Contact.Emails.Value, readEmail);
                            PopulateMobileNumber(ref contact, _editContact.Contact.Phones.Value, readSMS);

                            contact.SYMETROContactPriority = studentContact.Priority;
                            // Priority 1 contacts are targeted as parents and all others as
                            // guardians, replacing the TargetParent set above.
                            if (contact.SYMETROContactPriority == 1)
                            {
                                contact.target = Talvenia.Messages.Targets.TargetParent;
                            }
                            else
                            {
                                contact.target = Talvenia.Messages.Targets.TargetGaurdian;
                            }

                            studentContacts.Add(contact);
                        }
                    }
                }
            }
            catch (System.MissingMethodException ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                studentContacts.Clear();
            }
            catch (TypeLoadException ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                studentContacts.Clear();
            }
            catch (Exception ex)
            {
                HandleSYMETROException(ex, "Read the contact details for a student's contact from SYMETRO for the first time", "GetStudentContactDetailsFromSYMETRO", personID);
            }
            return studentContacts;
        }

        /// <summary>
        /// Decides pre-admission status. With bNeedsDate, a negative ID, a missing Student or an
        /// admission date after today all count; without it, only a negative ID does. Example: a
        /// pupil admitted next Monday is pre-admission for the name, address and phone methods but
        /// not for the contact-list methods.
        /// </summary>
        bool TestIfMemberIsPreAdmission(EditStudentInformationReadOnly student, bool bNeedsDate)
        {
            if (bNeedsDate)
            {
                return student.PersonID < 0 || student.Student == null || (student.Student.DateOfAdmission > DateTime.Today);
            }
            else
            {
                return student.PersonID < 0;
            }
        }

        /// <summary>
        /// First access creates the shared MaintainApplication and runs one application search with
        /// blank text and -1 arguments. The result is kept, so applications added later are not
        /// seen by this instance.
        /// </summary>
        public ApplicationBrowser GetPreadmissionApplicationBrowser
        {
            get {
                if (_maintainApplication == null)
                {
                    _maintainApplication = new MaintainApplication();
                }
                if (_appBrowse == null)
                {
                    _appBrowse = new ApplicationBrowser();
                    _appBrowse.Search("", "", -1, -1, -1);
                }
                return _appBrowse;
            }
        }

        /// <summary>
        /// Pre-admission counterpart of GetStudentContactDetailsFromSYMETRO with the same
        /// exclusion, priority, forename and target rules. They are applied to the contacts of the
        /// first application whose applicant has personID, and only that application is read.
        /// </summary>
        public LinkedPersonCollection GetPreadmissionStudentContactDetailsFromSYMETRO(int personID, Int32Collection contactsToExclude, bool onlyLookAtSpecifiedContactPriorities, bool sendEmailNotification, bool sendSMSNotification, bool readSMS, bool readEmail)
        {
            LinkedPersonCollection preadmissionContacts = new LinkedPersonCollection();
            try
            {
                LinkedPerson contact;
                foreach (SYMETRO.Entities.Admissions.Application application in GetPreadmissionApplicationBrowser.Applications)
                {
                    if (application.Applicant.PersonID == personID)
                    {
                        _maintainApplication.RetrieveApplication(application.ID);
                        DetailedApplication app = _maintainApplication.DetailedApplication;
                        for (int i = 0; i < app.Contacts.Value.Count; i++)
                        {
                            if (!contactsToExclude.ItemExists(app.Contacts.Item(i).ContactPerson.PersonID))
                            {
                                if (onlyLookAtSpecifiedContactPriorities && app.Contacts.Item(i).Priority == 0)
                                {
                                    contact = new LinkedPerson();
                                    contact.Forename = app.Contacts.Item(i).ContactPerson.Forename;
                                    contact.Surname = app.Contacts.Item(i).ContactPerson.Surname;
                                    contact.SYMETROSchoolMemberMISID = personID;
                                    contact.SYMETROContactPersonID = app.Contacts.Item(i).ContactPerson.PersonID;
                                    HandleSYMETROException(new ApplicationException("Priority for this contact is blank."), "Retrieving linked people for pre-admission", "GetStudentDetailsFromSYMETRO", contact);
                                }
                                if (app.Contacts.Item(i).Priority >= 1 && app.Contacts.Item(i).Priority <= mUV.LowestContactPriorityToImport || !onlyLookAtSpecifiedContactPriorities)
                                {
                                    if (_editContact == null)
                                    {
                                        _editContact = new EditContact();
                                        _editContact.Populate(app.Contacts.Item(i).ContactPerson);
                                    }
                                    if (_editContact.Contact.PersonID != personID)
                                    {
                                        _editContact.Populate(app.Contacts.Item(i).ContactPerson);
                                    }
                                    contact = new LinkedPerson();
                                    contact.SYMETROSchoolMemberMISID = personID;
                                    contact.SendEmailConfirmation = sendEmailNotification;
                                    contact.SendSMSConfirmation = sendSMSNotification;
                                    contact.target = Talvenia.Messages.Targets.TargetParent;
                                    contact.ImportIn = true;
                                    if (_editContact.Contact.Forename != null && _editContact.Contact.Forename.Trim().Length > 0)
                                    {
                                        contact.Forename = _editContact.Contact.Forename;
                                    }
                                    else if (_editContact.Contact.Title != null && _editContact.Contact.Title.Description.Trim().Length > 0)
                                    {
                                        contact.Forename = _editContact.Contact.Title.Description.Trim();
                                    }
                                    contact.Surname = _editContact.Contact.Surname;
                                    contact.SYMETROContactPersonID = app.Contacts.Item(i).ContactPerson.PersonID;

                                    PopulateEmailAddress(ref contact, _editContact.Contact.Emails.Value, readEmail);
                                    PopulateMobileNumber(ref contact, _editContact.Contact.Phones.Value, readSMS);

                                    contact.SYMETROContactPriority = app.Contacts.Item(i).Priority;
                                    if (contact.SYMETROContactPriority == 1)
                                    {
                                        contact.target = Talvenia.Messages.Targets.TargetParent;
                                    }
                                    else
                                    {
                                        contact.target = Talvenia.Messages.Targets.TargetGaurdian;
                                    }

                                    preadmissionContacts.Add(contact);
                                }
                            }
                        }
                        break;
                    }
                }
            }
            catch (System.MissingMethodException ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                preadmissionContacts.Clear();
            }
            catch (TypeLoadException ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                preadmissionContacts.Clear();
            }
            catch (Exception ex)
            {
                HandleSYMETROException(ex, "Read the contact details for a pre-admission student's contact from SYMETRO for the first time", "GetStudentContactDetailsFromSYMETRO", personID);
            }
            return preadmissionContacts;
        }

        /// <summary>
        /// Refreshes one contact of a pupil. FindStudentContact also copies the contact's current
        /// priority into linkedPerson, and that priority then selects TargetParent for 1 and
        /// TargetGaurdian otherwise.
        /// </summary>
        public void GetUpdatedStudentContactDetailsFromSYMETRO(ref LinkedPerson linkedPerson, int schoolMemberPersonID, bool sendEmailNotification, bool sendSMSNotification, bool readSMS, bool readEmail)
        {
            try
            {
                //this will return null if the contact has been removed from SYMETRO
                EditContact contact = FindStudentContact(ref linkedPerson, schoolMemberPersonID);
                // A null result, or a contact with a different ID, means the contact is no longer
                // linked to this pupil in SYMETRO.
                if (contact == null || contact.Contact.PersonID != linkedPerson.SYMETROContactPersonID)
                {
                    linkedPerson.SYMETROContactRemoved = true;
                    return;
                }


                linkedPerson.SYMETROContactRemoved = false;
                linkedPerson.SYMETROSchoolMemberMISID = schoolMemberPersonID;
                // An opted-out contact has both channels read as off, which clears the email and
                // mobile while the name is still refreshed.
                if (linkedPerson.OptOut)
                {
                    readEmail = false;
                    readSMS = false;
                }
                if (contact.Contact.Forename != null && contact.Contact.Forename.Trim().Length > 0)
                {
                    linkedPerson.Forename = contact.Contact.Forename;
                }
                else if (contact.Contact.Title != null && contact.Contact.Title.Description.Trim().Length > 0)
                {
                    linkedPerson.Forename = contact.Contact.Title.Description.Trim();
                }
                linkedPerson.Surname = contact.Contact.Surname;
                PopulateEmailAddress(ref linkedPerson, contact.Contact.Emails.Value, readEmail);
                PopulateMobileNumber(ref linkedPerson, contact.Contact.Phones.Value, readSMS);
                linkedPerson.SendEmailConfirmation = sendEmailNotification;
                linkedPerson.SendSMSConfirmation = sendSMSNotification;
                if (linkedPerson.SYMETROContactPriority == 1)
                {
                    linkedPerson.target = Talvenia.Messages.Targets.TargetParent;
                }
                else
                {
                    linkedPerson.target = Talvenia.Messages.Targets.TargetGaurdian;
                }
            }
            catch (System.MissingMethodException ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                linkedPerson = null;
            }
            catch (TypeLoadException ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                linkedPerson = null;
            }
            catch (Exception ex)
            {
                HandleSYMETROException(ex, "Update the contact details for a student's contact from SYMETRO", "GetUpdatedStudentContactDetailsFromSYMETRO", linkedPerson);
            }
        }

        /// <summary>
        /// Looks up a linked contact among the pupil's contacts, or for a negative pupil ID among
        /// those of the matching application, and returns the populated EditContact. _editContact
        /// is reset to null first, so a contact that is not found yields null instead of an earlier
        /// cached one.
        /// </summary>
        EditContact FindStudentContact(ref LinkedPerson linkedPerson, int schoolMemberPersonID)
        {
            if (_esi == null)
            {
                _esi = new EditStudentInformationReadOnly();
            }
            if (_esi.PersonID != schoolMemberPersonID)
            {
                _esi.Load(new SYMETRO.Entities.Person(schoolMemberPersonID), DateTime.Now);
            }
            _editContact = null;
            if (TestIfMemberIsPreAdmission(_esi, false) == true)
            {
                foreach (SYMETRO.Entities.Admissions.Application application in GetPreadmissionApplicationBrowser.Applications)
                {
                    if (application.Applicant.PersonID == schoolMemberPersonID)
                    {
                        _maintainApplication.RetrieveApplication(application.ID);
                        DetailedApplication app = _maintainApplication.DetailedApplication;

                        for (int i = 0; i < app.Contacts.Value.Count; i++)
                        {
                            if (app.Contacts.Item(i).ContactPerson.PersonID == linkedPerson.SYMETROContactPersonID)
                            {
                                if (_editContact == null)
                                {
                                    _editContact = new EditContact();
                                    _editContact.Populate(app.Contacts.Item(i).ContactPerson);
                                }
                                if (_editContact.Contact.PersonID != linkedPerson.SYMETROContactPersonID)
                                {
                                    _editContact.Populate(app.Contacts.Item(i).ContactPerson);
                                }
                                // The priority is copied into linkedPerson only on a match, so the
                                // caller can recompute the target from current data.
                                linkedPerson.SYMETROContactPriority = app.Contacts.Item(i).Priority;
                                return _editContact;
                            }
                        }
                        break;
                    }
                }
            }
            else
            {
                foreach (SYMETRO.Entities.StudentContact studentContact in _esi.Student.StudentContacts.Value)
                {
                    if (studentContact.ContactPerson.PersonID == linkedPerson.SYMETROContactPersonID)
                    {
                        if (_editContact == null)
                        {
                            _editContact = new EditContact();
                            _editContact.Populate(studentContact.ContactPerson);
                        }
                        if (_editContact.Contact.PersonID != linkedPerson.SYMETROContactPersonID)
                        {
                            _editContact.Populate(studentContact.ContactPerson);
                        }
                        linkedPerson.SYMETROContactPriority = studentContact.Priority;
                        break;
                    }
                }
            }
            return _editContact;
        }
        #endregion

        #region Employee Self

        /// <summary>
        /// Builds an employee's own LinkedPerson, using the same target value as a pupil's own
        /// record; Forename falls back to the title description. A missing SYMETRO method or type
        /// returns null, while other errors are reported and the partly filled record is returned.
        /// </summary>
        public LinkedPerson GetEmployeeSelfDetailsFromSYMETRO(int personID, bool sendEmailNotification, bool sendSMSNotification, bool readSMS, bool readEmail)
        {
            LinkedPerson contact = new LinkedPerson();
            contact.SYMETROSchoolMemberMISID = personID;
            contact.SendEmailConfirmation = sendEmailNotification;
            contact.SendSMSConfirmation = sendSMSNotification;
            try
            {
                if (_ee == null)
                {
                    _ee = new EditEmployee();
                    _ee.Load(personID, DateTime.Today);
                }
                if (_ee.Employee.PersonID != personID)
                {
                    _ee.Load(personID, DateTime.Today);
                }
                contact.target = Talvenia.Messages.Targets.TargetPrimaryStudent;
                contact.ImportIn = true;
                if (_ee.Employee.Forename != null && _ee.Employee.Forename.Trim().Length > 0)
                {
                    contact.Forename = _ee.Employee.Forename;
                }
                else if (_ee.Employee.Title != null && _ee.Employee.Title.Description.Trim().Length > 0)
                {
                    contact.Forename = _ee.Employee.Title.Description.Trim();
                }
                contact.Surname = _ee.Employee.Surname;
                contact.SYMETROContactPersonID = _ee.Employee.PersonID;

                PopulateMobileNumber(ref contact, _ee.Employee.Telephones.Value, readSMS);
                PopulateEmailAddress(ref contact, _ee.Employee.EMails.Value, readEmail);
            }
            catch (System.MissingMethodException ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                contact = null;
            }
            catch (TypeLoadException ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                contact = null;
            }
            catch (Exception ex)
            {
                HandleSYMETROException(ex, "Read the contact details for an employee from SYMETRO for the first time", "GetEmployeeSelfDetailsFromSYMETRO", contact);
            }
            return contact;
        }

        /// <summary>
        /// Refreshes an employee's own record. A PersonID of -1 after loading marks the employee as
        /// removed and leaves the other fields unchanged. Otherwise OptOut turns both channels off
        /// before the name, mobile and email are read.
        /// </summary>
        public void GetUpdatedEmployeeSelfDetailsFromSYMETRO(ref LinkedPerson linkedPerson, bool sendEmailNotification, bool sendSMSNotification, bool readSMS, bool readEmail)
        {
            linkedPerson.SendEmailConfirmation = sendEmailNotification;
            linkedPerson.SendSMSConfirmation = sendSMSNotification;
            linkedPerson.SYMETROSchoolMemberMISID = linkedPerson.SYMETROContactPersonID;
            try
            {
                if (_ee == null)
                {
                    _ee = new EditEmployee();
                    _ee.Load(linkedPerson.SYMETROContactPersonID, DateTime.Today);
                }
                if (_ee.Employee.PersonID != linkedPerson.SYMETROContactPersonID)
                {
                    _ee.Load(linkedPerson.SYMETROContactPersonID, DateTime.Today);
                }
                if (_ee.Employee.PersonID == -1)
                {
                    linkedPerson.SYMETROContactRemoved = true;
                    return;
                }
                linkedPerson.SYMETROContactRemoved = false;
                if (linkedPerson.OptOut)
                {
                    readEmail = false;
                    readSMS = false;
                }
                if (_ee.Employee.Forename != null && _ee.Employee.Forename.Trim().Length > 0)
                {
                    linkedPerson.Forename = _ee.Employee.Forename;
                }
                else if (_ee.Employee.Title != null && _ee.Employee.Title.Description.Trim().Length > 0)
                {
                    linkedPerson.Forename = _ee.Employee.Title.Description.Trim();
                }
                linkedPerson.Surname = _ee.Employee.Surname;
                PopulateMobileNumber(ref linkedPerson, _ee.Employee.Telephones.Value, readSMS);
                PopulateEmailAddress(ref linkedPerson, _ee.Employee.EMails.Value, readEmail);
            }
            catch (System.MissingMethodException ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                linkedPerson = null;
            }
            catch (TypeLoadException ex)
            {
                ErrorHandling.fWriteErrorLog(ex.ToString());
                linkedPerson = null;
            }
            catch (Exception ex)
            {
                HandleSYMETROException(ex, "Update the contact details for an employee from SYMETRO", "GetUpdatedEmployeeSelfDetailsFromSYMETRO", linkedPerson);
            }
        }
        #endregion

        #region Generic

        /// <summary>
        /// Populates _editContact again only when its ID differs from the linked person's
        /// SYMETROContactPersonID, then applies the list overload to that contact's emails.
        /// </summary>
        void PopulateEmailAddress(ref LinkedPerson linkedPerson, SYMETRO.Entities.Person person, bool readEmail)
        {
            try
            {
                if (_editContact == null)
                {
                    _editContact = new EditContact();
                    _editContact.Populate(person);
                }
                if (_editContact.Contact.PersonID != linkedPerson.SYMETROContactPersonID)
                {
                    _editContact.Populate(person);
                }
                PopulateEmailAddress(ref linkedPerson, _editContact.Contact.Emails.Value, readEmail);
            }
            catch (Exception ex)
            {
                HandleSYMETROException(ex, "Read email address routine", "PopulateEmailAddress", linkedPerson);
            }
        }

        /// <summary>
        /// Picks one email. With readEmail false the address is cleared and email contact is
        /// switched off. Otherwise, badly formatted addresses and those without a location or main
        /// flag are reported and skipped, and "Other" locations are skipped silently. The first
        /// main address (code "T") is taken at once, and the first valid non-main address is kept
        /// as a fallback. Example: a non-main work address followed by a main home address gives
        /// the home address.
        /// </summary>
        void PopulateEmailAddress(ref LinkedPerson linkedPerson, System.Collections.IList emailList, bool readEmail)
        {
            try
            {
                if (!readEmail)
                {
                    linkedPerson.EmailAddress = string.Empty;
                    linkedPerson.ContactByEmail = false;
                    return;
                }
                string mainEmail = null;
                string otherEmail = null;

                foreach (EMail email in emailList)
                {
                    if (StringHandling.IsEmailAddressValid(email.Address))
                    {
                        if (email.Location == null || email.Location.Description == null)
                        {
                            HandleSYMETROException(new ApplicationException("The email address: " + email.Address + " does not have a valid location set in SYMETRO."), "Read email address routine", "PopulateEmailAddress", linkedPerson);
                            continue;
                        }
                        if (email.Location.Description == "Other")
                        {
                            continue;
                        }
                        if (email.Main == null || email.Main.Code == null)
                        {
                            HandleSYMETROException(new ApplicationException("The email address: " + email.Address + " does not have the main flag set in SYMETRO."), "Read email address routine", "PopulateEmailAddress", linkedPerson);
                            continue;
                        }
                        if (email.Main.Code == "T")
                        {
                            mainEmail = email.Address;
                            break;
                        }
                        if (otherEmail == null)
                        {
                            otherEmail = email.Address;
                        }
                    }
                    else
                    {
                        HandleSYMETROException(new ApplicationException("The email address: " + email.Address + " is not formatted correctly. NB: This address will not be imported if its location is 'Other' in SYMETRO."), "Read email address routine", "PopulateEmailAddress", linkedPerson);
                        continue;
                    }
                }
                // If no usable address is found, the existing EmailAddress and ContactByEmail are
                // left as they were.
                if (mainEmail != null)
                {
                    linkedPerson.EmailAddress = mainEmail;
                    linkedPerson.ContactByEmail = true;
                }
                else if (otherEmail != null)
                {
                    linkedPerson.EmailAddress = otherEmail;
                    linkedPerson.ContactByEmail = true;
                }
            }
            catch (Exception ex)
            {
                HandleSYMETROException(ex, "Read email address routine", "PopulateEmailAddress", linkedPerson);
            }
        }

        /// <summary>
        /// Populates _editContact again only when its ID differs from the linked person's
        /// SYMETROContactPersonID, then applies the list overload to that contact's phones.
        /// </summary>
        void PopulateMobileNumber(ref LinkedPerson linkedPerson, SYMETRO.Entities.Person person, bool readSMS)
        {
            try
            {
                if (_editContact == null)
                {
                    _editContact = new EditContact();
                    _editContact.Populate(person);
                }
                if (_editContact.Contact.PersonID != linkedPerson.SYMETROContactPersonID)
                {
                    _editContact.Populate(person);
                }
                PopulateMobileNumber(ref linkedPerson, _editContact.Contact.Phones.Value, readSMS);
            }
            catch (Exception ex)
            {
                HandleSYMETROException(ex, "Read mobile number routine", "PopulateMobileNumber", linkedPerson);
            }
        }

        /// <summary>
        /// Picks one mobile number. With readSMS false the number is replaced by an empty
        /// MobileNumber and SMS contact is switched off.
        /// </summary>
        void PopulateMobileNumber(ref LinkedPerson linkedPerson, System.Collections.IList phoneList, bool readSMS)
        {
            try
            {
                if (!readSMS)
                {
                    linkedPerson.MobileNumber = new MobileNumber();
                    linkedPerson.ContactBySMS = false;
                    return;
                }
                MobileNumber mainMobileNumber = new MobileNumber();
                MobileNumber otherMobileNumber = new MobileNumber();
                foreach (Telephone telephone in phoneList)
                {
                    if (telephone.Number == null || telephone.Number.Trim().Length == 0)
                    {
                        HandleSYMETROException(new ApplicationException("The phone number could not be read from SYMETRO. This may be caused by an issue with SYMETRO permissions."), "Read mobile number routine", "PopulateMobileNumber", linkedPerson);
                        continue;
                    }
                    if (telephone.Location == null || telephone.Location.CodeAttribute == null)
                    {
                        HandleSYMETROException(new ApplicationException("The phone number: " + telephone.Number.ToString() + " does not have a valid location set in SYMETRO."), "Read mobile number routine", "PopulateMobileNumber", linkedPerson);
                        continue;
                    }
                    // Only telephones whose location code is "M" are considered. A main one (code
                    // "T") is converted into mainMobileNumber; otherwise, while otherMobileNumber
                    // is still empty, the number is converted into that. Any successful conversion
                    // ends the loop, while a failed one is reported and the search goes on.
                    if (telephone.Location.CodeAttribute.ToString() == "M")
                    {
                        if (telephone.Main == null || telephone.Main.Code == null)
                        {
                            HandleSYMETROException(new ApplicationException("The phone number: " + telephone.Number.ToString() + " does not have the main flag set in SYMETRO."), "Read mobile number routine", "PopulateMobileNumber", linkedPerson);
                            continue;
                        }
                        if (telephone.Main.Code == "T")
                        {
                            if (mainMobileNumber.ConvertNumberFromSYMETRO(telephone.Number.ToString()))
                            {
                                break;

                            }
                            HandleSYMETROException(new ApplicationException("The mobile number: " + telephone.Number.ToString() + " is invalid."), "Read mobile number routine", "PopulateMobileNumber", linkedPerson);
                        }
                        else if (otherMobileNumber != null && otherMobileNumber.GetNumber.Length == 0)
                        {
                            if (otherMobileNumber.ConvertNumberFromSYMETRO(telephone.Number.ToString()))
                            {
                                break;
                            }
                            HandleSYMETROException(new ApplicationException("The mobile number: " + telephone.Number.ToString() + " is invalid."), "Read mobile number routine", "PopulateMobileNumber", linkedPerson);
                        }
                    }
                }
                // A main mobile takes priority over the other one. When neither holds a number,
                // the linked person's existing mobile settings are left unchanged.
                if (mainMobileNumber != null && mainMobileNumber.GetNumber.Length > 0)
                {
                    linkedPerson.MobileNumber = mainMobileNumber;
                    linkedPerson.ContactBySMS = true;
                }
                else if (otherMobileNumber != null && otherMobileNumber.GetNumber.Length > 0)
                {
                    linkedPerson.MobileNumber = otherMobileNumber;
                    linkedPerson.ContactBySMS = true;
                }
            }
            catch (Exception ex)
            {
                HandleSYMETROException(ex, "Read mobile number routine", "PopulateMobileNumber", linkedPerson);
            }
        }
        #endregion
    }
}
