/*
 * Drives an external desktop program from a host application: it finds where the program is
 * installed, logs the user in against a web service, inserts email or text messages through that
 * service, and then starts, restarts or leaves alone the running program. Login, Launch and the
 * sending methods that report a login result first call SetupCheck, which rebuilds the shared
 * UserVariables, config manager and communication object, and on their login paths call
 * CheckConnectionAndLoginCredential, which may show login and proxy dialogs and replaces the
 * caller's credentials object. Internal outcomes travel as SYMETROConnectionResultEnum values and
 * are turned into LoginResultEnum by DisplayLoginResult, which also shows the user-facing alert.
 * Launch and the sending methods fold exceptions from their main work into OtherError, and
 * anything escaping a public method is rethrown as BravoNix.Exceptions.Exception.
 */
namespace BravoNix.Processes
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Talvenia.FileHandling;
    using Talvenia.InternalEntities;
    using Talvenia.Messages;
    using Talvenia.Security;
    using Talvenia.Win32;
    using InternalEntities = Talvenia.InternalEntities;
    using SystemRes = Talvenia.General.SystemRes;

    /// <summary>
    /// Keeps no login session of its own between calls: SetupCheck replaces mUV and
    /// communicateTalvenia on each entry, and the session lives in the credentials object the
    /// caller passes by ref. It shows modal Windows Forms dialogs and calls Application.DoEvents,
    /// so it runs on a thread that can show UI.
    /// </summary>
    public sealed class BravoNixProcess
    {
        /// <summary>
        /// Install folder of the launched program, read from the 'applicationPath' config key by
        /// SetupCheck. Until then it is empty, and Path.Combine with an empty folder leaves just
        /// the executable name.
        /// </summary>
        private string applicationPath = "";
        /// <summary>
        /// File name joined onto applicationPath to form the executable that fHandleTalveniaProcess
        /// starts.
        /// </summary>
        private string applicationEXE = "Talvenia.exe";
        /// <summary>
        /// Process name without the extension, which is the form Process.GetProcessesByName expects
        /// in fIsTalveniaOpen.
        /// </summary>
        private string assemblyName = "Talvenia";
        /// <summary>
        /// Reads the config file found by SetupCheck. It is only assigned when a file is found, so
        /// a later SetupCheck that finds none keeps the earlier manager.
        /// </summary>
        private AppSettingsManager talveniaLocationManager;
        /// <summary>
        /// Channel to the running program, used by HandleTalveniaAlreadyOpen to read the logged-in
        /// user name; created anew by each successful SetupCheck.
        /// </summary>
        private InterfaceToFromTalveniaCommunication communicateTalvenia;

        /// <summary>
        /// Shared user settings: appConfigFile holds the 'User' and 'EverLaunchedFromSYMETRO' keys,
        /// and SymetroControlWebReference is the web service client used for login, session checks,
        /// target lookup and message insertion. This initial instance is replaced on every
        /// SetupCheck.
        /// </summary>
        private UserVariables mUV = new UserVariables();

        public BravoNixProcess()
        {
            // ServicePointManager.SecurityProtocol is process-wide, so this limits every later
            // connection in the application domain to TLS 1.2, not only this object's web service
            // calls.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        public bool IsStub()
        {
            Trace.WriteLine("Real Dll is being used...");
            return false;
        }

        /// <summary>
        /// Finds the config file, reads applicationPath from it and creates the communication
        /// object. Returns true on success and leaves loginResult unchanged; if any step throws, it
        /// sets loginResult to SetupIncorrect and returns false.
        /// </summary>
        private bool SetupCheck(ref Talvenia.InternalEntities.SYMETROConnectionResultEnum loginResult)
        {
            try
            {
                // Must be created first because the second location checked below comes from
                // mUV.UserProfileDirectoryPath.
                mUV = new UserVariables();

                // The shared common program files copy wins over the user profile copy when both
                // exist.
                if (File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), @"Talvenia\Talvenia.config")))
                {
                    talveniaLocationManager = new AppSettingsManager(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "Talvenia"), "Talvenia.config");
                    Trace.WriteLine("Talvenia.config was found in " + Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "Talvenia"));
                }
               
                else if (File.Exists(Path.Combine(mUV.UserProfileDirectoryPath, @"Talvenia.config")))
                {
                    talveniaLocationManager = new AppSettingsManager(mUV.UserProfileDirectoryPath, "Talvenia.config");
                    Trace.WriteLine("Talvenia.config was found in " + mUV.UserProfileDirectoryPath);
                }
                else
                {
                    // Only a trace is written. On a first call talveniaLocationManager is still
                    // null, so the GetValue below throws and the catch reports SetupIncorrect.
                    Trace.WriteLine("Talvenia.config was not found!");
                }
                
                applicationPath = talveniaLocationManager.GetValue("applicationPath");
                communicateTalvenia = new InterfaceToFromTalveniaCommunication();
                return true;
            }
            catch (Exception ex)
            {
                loginResult = Talvenia.InternalEntities.SYMETROConnectionResultEnum.SetupIncorrect;
                Trace.WriteLine("Exception: " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Runs setup and the login check, then swaps the caller's LoginCredential for a
        /// SessionCredential. Failure and success both go through DisplayLoginResult in launch
        /// mode, so a failure also shows its alert.
        /// </summary>
        public BravoNix.Entities.LoginResultEnum Login(ref object credentials)
        {
            try
            {
                Talvenia.InternalEntities.SYMETROConnectionResultEnum loginResult = Talvenia.InternalEntities.SYMETROConnectionResultEnum.Successful;

                // The credential check, which may show dialogs, runs only when setup succeeded
                // thanks to short-circuiting, and loginResult carries whichever step failed.
                if (!SetupCheck(ref loginResult) || !CheckConnectionAndLoginCredential(ref credentials, ref loginResult))
                {
                    return DisplayLoginResult(loginResult, true, BravoNix.Entities.Devices.EMail);
                }

                // After a successful check credentials holds a LoginCredential, either the
                // caller's own or one built by the login form.
                BravoNix.Entities.LoginCredential loginCredentials = (BravoNix.Entities.LoginCredential)credentials;
                // The caller now receives a SessionCredential built from the user name, the
                // memorable data and a value from SecurityPassword.CreateRandomNumber(99999999,
                // 9); the password is not passed into it.
                credentials = new SessionCredential(loginCredentials.UserName, loginCredentials.MemorableData, SecurityPassword.CreateRandomNumber(99999999, 9));
                return DisplayLoginResult(loginResult, true, BravoNix.Entities.Devices.EMail);

            }
            catch (Exception)
            {
                // Any exception, including a failed cast above, is replaced by a new
                // BravoNix.Exceptions.Exception built with no arguments, so the original is not
                // handed on.
                throw new BravoNix.Exceptions.Exception();
            }
        }

        public void Logout(ref object credentials)
        {
        }

        /// <summary>
        /// Starts the program, or deals with an instance that is already running, after checking
        /// setup and, for a user with a stored 'User' key, the login. Every normal return goes
        /// through ReturnLoginResultEnum, so loginResult holds the mapped value and the bool is
        /// true only when that value is Successful.
        /// </summary>
        public bool Launch(ref object credentials, ref BravoNix.Entities.LoginResultEnum loginResult)
        {
            try
            {
                Talvenia.InternalEntities.SYMETROConnectionResultEnum symetroResult = Talvenia.InternalEntities.SYMETROConnectionResultEnum.Successful;

                try
                {
                    // Stays null when no 'User' key is stored, which makes fHandleTalveniaProcess
                    // start the program with no arguments and HandleTalveniaAlreadyOpen start it
                    // without comparing users.
                    BravoNix.Entities.LoginCredential virtualOfficeCredentials = null;

                    bool isSetupCorrect = SetupCheck(ref symetroResult);

                    if (isSetupCorrect == false)
                    {
                        return ReturnLoginResultEnum(symetroResult, ref loginResult, true, BravoNix.Entities.Devices.EMail);
                    }

                    if (mUV.appConfigFile.KeyExists("User"))
                    {
                        if (!CheckConnectionAndLoginCredential(ref credentials, ref symetroResult))
                        {
                            return ReturnLoginResultEnum(symetroResult, ref loginResult, true, BravoNix.Entities.Devices.EMail);
                        }

                        virtualOfficeCredentials = (BravoNix.Entities.LoginCredential)credentials;
                    }

                    // autoBringToForeground is true here, unlike in the sending methods, so a
                    // matching user with a valid session leads to another start of the program.
                    if (!fIsTalveniaOpen())
                    {
                        symetroResult = fHandleTalveniaProcess(virtualOfficeCredentials);
                    }
                    else
                    {
                        HandleTalveniaAlreadyOpen(virtualOfficeCredentials, ref symetroResult, true);
                    }
                }
                catch (Exception)
                {
                    // Failures in setup, login, the user check or the start become OtherError. The
                    // launch table in DisplayLoginResult has no case for it, so loginResult gets
                    // the value from new LoginResultEnum() and no alert is shown.
                    symetroResult = Talvenia.InternalEntities.SYMETROConnectionResultEnum.OtherError;
                }

                return ReturnLoginResultEnum(symetroResult, ref loginResult, true, BravoNix.Entities.Devices.EMail);
            }
            catch (Exception)
            {
                throw new BravoNix.Exceptions.Exception();
            }
        }

        /// <summary>
        /// Maps and displays the result, writes it to loginResult and returns true only for
        /// LoginResultEnum.Successful. In launch mode DifferentUserAlreadyLoggedIn also maps to
        /// Successful, so that case returns true while still showing its alert.
        /// </summary>
        private bool ReturnLoginResultEnum(Talvenia.InternalEntities.SYMETROConnectionResultEnum symetroResult, ref BravoNix.Entities.LoginResultEnum loginResult, bool justLaunch, BravoNix.Entities.Devices device)
        {
            loginResult = DisplayLoginResult(symetroResult, justLaunch, device);
            return loginResult == BravoNix.Entities.LoginResultEnum.Successful;
        }

        public bool SendHtml(BravoNix.Entities.Recipients recipients, string html, BravoNix.Entities.HtmlBinarys htmlBinarys, ref object credentials)
        {
            try
            {               
                return true;
            }
            catch (Exception)
            {
                throw new BravoNix.Exceptions.Exception();
            }
        }

        /// <summary>
        /// Forwards to the overload below with an empty subject.
        /// </summary>
        public bool SendHtml(BravoNix.Entities.Recipients recipients, string html, BravoNix.Entities.HtmlBinarys htmlBinarys, ref object credentials, ref BravoNix.Entities.LoginResultEnum loginResult)
        {
            try
            {
                return SendHtml(recipients, html, htmlBinarys, ref credentials, string.Empty, ref loginResult);
            }
            catch (Exception)
            {
                throw new BravoNix.Exceptions.Exception();
            }
        }

        /// <summary>
        /// Inserts an HTML message through the web service and then makes sure the program is
        /// running as the same user. Steps run in order: setup, login, target selection, insertion,
        /// then the program; every outcome is reported in send mode for the email device.
        /// </summary>
        public bool SendHtml(BravoNix.Entities.Recipients recipients, string html, BravoNix.Entities.HtmlBinarys htmlBinarys, ref object credentials, string messageSubject, ref BravoNix.Entities.LoginResultEnum loginResult)
        {
            try
            {
                Talvenia.InternalEntities.SYMETROConnectionResultEnum symetroResult = Talvenia.InternalEntities.SYMETROConnectionResultEnum.Successful;

                try
                {
                    if (!SetupCheck(ref symetroResult) || !CheckConnectionAndLoginCredential(ref credentials, ref symetroResult))
                    {
                        return ReturnLoginResultEnum(symetroResult, ref loginResult, false, BravoNix.Entities.Devices.EMail);
                    }

                    BravoNix.Entities.LoginCredential loginCredentials = (BravoNix.Entities.LoginCredential)credentials;

                    // Default used when there are no recipients or the service offers no targets,
                    // because GetTargets then leaves it unchanged.
                    Talvenia.Messages.Targets targets = Targets.Target_EMail;
                    // False means the user closed the target dialog without OK, which is reported
                    // as UserCancelled and returns before anything is inserted.
                    if (!GetTargets(loginCredentials, recipients, ref targets, BravoNix.Entities.Devices.EMail))
                    {
                        loginResult = DisplayLoginResult(Talvenia.InternalEntities.SYMETROConnectionResultEnum.UserCancelled, false, BravoNix.Entities.Devices.EMail);
                        return false;
                    }

                    // Lets pending window messages run, such as repainting after the target dialog
                    // closed, before the blocking service call.
                    Application.DoEvents();

                    string friendlyErrorMessage = string.Empty;
                    // friendlyErrorMessage is passed by ref, and whatever the service leaves in it
                    // is shown later by frmInformation. A false return becomes OtherError2, whose
                    // alert suggests a member import.
                    if (!mUV.SymetroControlWebReference.InsertHTMLMessageAsAlert(loginCredentials.ToObjectArray(), htmlBinarys.ToObjectArray(), targets, recipients.ToObjectArray(), html, true, messageSubject, ref friendlyErrorMessage))
                    {
                        symetroResult = Talvenia.InternalEntities.SYMETROConnectionResultEnum.OtherError2;
                        return ReturnLoginResultEnum(symetroResult, ref loginResult, false, BravoNix.Entities.Devices.EMail);
                    }

                    // The message is already stored at this point, so the rest only decides how
                    // the program is started and what the user is told.
                    if (fIsTalveniaOpen())
                    {
                        // autoBringToForeground is false, so for the same user with a valid
                        // session HandleTalveniaAlreadyOpen returns Successful without starting
                        // anything itself.
                        HandleTalveniaAlreadyOpen(loginCredentials, ref symetroResult, false);

                        switch (symetroResult)
                        {
                            // BackgroundSuccess comes from a restart that has already started the
                            // program with these credentials, so nothing more is done.
                            case InternalEntities.SYMETROConnectionResultEnum.BackgroundSuccess:
                                break;
                            // The old instance did not close within the wait in fRestartTalvenia,
                            // so the user is told to restart it.
                            case InternalEntities.SYMETROConnectionResultEnum.SYMETRORestart:
                                return ReturnLoginResultEnum(symetroResult, ref loginResult, false, BravoNix.Entities.Devices.EMail);
                            // Same user with a valid session: the information form is shown, then
                            // the program is started again with the credentials. Values with no
                            // case, such as DifferentUserAlreadyLoggedIn, fall through to the
                            // final mapping.
                            case InternalEntities.SYMETROConnectionResultEnum.Successful:
                                {
                                    BravoNix.Processes.Utility.frmInformation frm = new BravoNix.Processes.Utility.frmInformation(BravoNix.Entities.Devices.EMail, friendlyErrorMessage);
                                    frm.ShowDialog();
                                    fHandleTalveniaProcess(loginCredentials);
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // symetroResult becomes Successful or SetupIncorrect depending on whether
                        // the process could be started.
                        LaunchClosedTalvenia(loginCredentials, ref symetroResult);
                    }
                }
                catch (Exception)
                {
                    // Exceptions from the service calls, dialogs or process handling become
                    // OtherError, whose send-mode alert depends on the device.
                    symetroResult = Talvenia.InternalEntities.SYMETROConnectionResultEnum.OtherError;
                }

                return ReturnLoginResultEnum(symetroResult, ref loginResult, false, BravoNix.Entities.Devices.EMail);

            }
            catch (Exception)
            {
                throw new BravoNix.Exceptions.Exception();
            }
        }

        public bool Send(BravoNix.Entities.Recipients recipients, BravoNix.Entities.Devices devices, ref object credentials)
        {
            return true;
        }

        /// <summary>
        /// Forwards to the overload below with an empty subject.
        /// </summary>
        public bool Send(BravoNix.Entities.Recipients recipients, BravoNix.Entities.Devices devices, ref object credentials, ref BravoNix.Entities.LoginResultEnum loginResult)
        {
            try
            {
                return Send(recipients, devices, ref credentials, string.Empty, ref loginResult);
            }
            catch (Exception)
            {
                throw new BravoNix.Exceptions.Exception();
            }
        }

        /// <summary>
        /// True when the app config holds a 'User' key; Launch makes the same test inline.
        /// </summary>
        bool HasUserLoggedInBefore
        {
            get
            {
                return mUV.appConfigFile.KeyExists("User");
            }
        }

        /// <summary>
        /// Sends a standard, non-HTML message to the given devices, following the same flow as the
        /// HTML SendHtml apart from how a user with no stored login is handled.
        /// </summary>
        public bool Send(BravoNix.Entities.Recipients recipients, BravoNix.Entities.Devices devices, ref object credentials, string messageSubject, ref BravoNix.Entities.LoginResultEnum loginResult)
        {
            try
            {
                Talvenia.InternalEntities.SYMETROConnectionResultEnum symetroResult = Talvenia.InternalEntities.SYMETROConnectionResultEnum.Successful;

                string friendlyErrorMessage = string.Empty;

                // Any device value other than EMail, a combined one included, is treated as Text
                // for target lookup, insertion and the messages shown.
                if (devices != BravoNix.Entities.Devices.EMail)
                {
                    devices = BravoNix.Entities.Devices.Text;
                }

                try
                {
                    BravoNix.Entities.LoginCredential virtualOfficeCredentials = null;

                    bool isSetupCorrect = SetupCheck(ref symetroResult);

                    if (isSetupCorrect == false)
                    {
                        return ReturnLoginResultEnum(symetroResult, ref loginResult, false, devices);
                    }

                    // For a user with no stored login, Launch runs the login and start-up path and
                    // no message is inserted on this call. The final mapping of symetroResult
                    // below then overwrites the loginResult Launch set.
                    if (!HasUserLoggedInBefore)
                    {
                        Launch(ref credentials, ref loginResult);
                    }
                    else
                    {
                        if (!CheckConnectionAndLoginCredential(ref credentials, ref symetroResult))
                        {
                            return ReturnLoginResultEnum(symetroResult, ref loginResult, false, devices);
                        }

                        virtualOfficeCredentials = (BravoNix.Entities.LoginCredential)credentials;

                        Talvenia.Messages.Targets targets = Targets.Target_EMail;

                        // A false return means the target dialog was cancelled; it is reported as
                        // UserCancelled for the normalized device.
                        if (!GetTargets(virtualOfficeCredentials, recipients, ref targets, devices))
                        {
                            loginResult = DisplayLoginResult(Talvenia.InternalEntities.SYMETROConnectionResultEnum.UserCancelled, false, devices);
                            return false;
                        }

                        Application.DoEvents();

                        // insertStandardMessage receives the normalized device and the subject; a
                        // false return becomes OtherError2.
                        if (!mUV.SymetroControlWebReference.insertStandardMessage(virtualOfficeCredentials.ToObjectArray(), targets, recipients.ToObjectArray(), devices, messageSubject, ref friendlyErrorMessage))
                        {
                            symetroResult = Talvenia.InternalEntities.SYMETROConnectionResultEnum.OtherError2;
                            return ReturnLoginResultEnum(symetroResult, ref loginResult, false, devices);
                        }

                        if (fIsTalveniaOpen())
                        {
                            HandleTalveniaAlreadyOpen(virtualOfficeCredentials, ref symetroResult, false);

                            switch (symetroResult)
                            {
                                case InternalEntities.SYMETROConnectionResultEnum.BackgroundSuccess:
                                    break;
                                case InternalEntities.SYMETROConnectionResultEnum.SYMETRORestart:
                                    return ReturnLoginResultEnum(symetroResult, ref loginResult, false, devices);
                                case InternalEntities.SYMETROConnectionResultEnum.Successful:
                                    {
                                        // frmInformation gets the normalized device so its wording
                                        // fits email or text, then the program is started again
                                        // with the credentials.
                                        BravoNix.Processes.Utility.frmInformation frm = new BravoNix.Processes.Utility.frmInformation(devices, friendlyErrorMessage);
                                        frm.ShowDialog();
                                        fHandleTalveniaProcess(virtualOfficeCredentials);
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            LaunchClosedTalvenia(virtualOfficeCredentials, ref symetroResult);
                        }
                    }
                }
                catch
                {
                    // Failures become OtherError; because devices is EMail or Text by now, its
                    // alert is either the plain retry text or the one mentioning the user role.
                    symetroResult = Talvenia.InternalEntities.SYMETROConnectionResultEnum.OtherError;
                }

                return ReturnLoginResultEnum(symetroResult, ref loginResult, false, devices);
            }
            catch (Exception)
            {
                throw new BravoNix.Exceptions.Exception();
            }
        }

        /// <summary>
        /// Asks the service which target kinds the user may create for these recipients and, if
        /// any, lets the user choose in frmTargetSelection. Returns true with targets unchanged for
        /// no recipients or no available targets, true with the chosen targets on OK, and false for
        /// any other dialog result.
        /// </summary>
        private bool GetTargets(BravoNix.Entities.LoginCredential loginCredential, BravoNix.Entities.Recipients recipients, ref Talvenia.Messages.Targets targets, BravoNix.Entities.Devices devices)
        {
            if (recipients.Count > 0)
            {
                int numberOfDoctorCompanions = 0;
                int numberOfContacts = 0;
                int numberOfStaffMembers = 0;

                // The three counts come back by ref and are only passed on to the dialog.
                object[] availableTargetsUserCanCreateBasedUponRecipientsBelongingToALLUserEnteredRecipientTypes = mUV.SymetroControlWebReference.GetTargetsUserCanCreate(loginCredential.ToObjectArray(), recipients.ToObjectArray(), devices, ref numberOfDoctorCompanions, ref numberOfContacts, ref numberOfStaffMembers);

                if (availableTargetsUserCanCreateBasedUponRecipientsBelongingToALLUserEnteredRecipientTypes.Length > 0)
                {
                    BravoNix.Processes.Utility.frmTargetSelection frm = new BravoNix.Processes.Utility.frmTargetSelection(mUV, availableTargetsUserCanCreateBasedUponRecipientsBelongingToALLUserEnteredRecipientTypes, devices, numberOfDoctorCompanions, numberOfContacts, numberOfStaffMembers);

                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        // DoEvents after the dialog closes lets its area repaint before the
                        // caller's blocking service call.
                        Application.DoEvents();
                        targets = frm.GetTargets();
                        return true;
                    }
                    else
                    {
                        Application.DoEvents();
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Starts the program with the credentials; loginResult becomes Successful or
        /// SetupIncorrect, and the bool repeats that test.
        /// </summary>
        private bool LaunchClosedTalvenia(BravoNix.Entities.LoginCredential credential, ref Talvenia.InternalEntities.SYMETROConnectionResultEnum loginResult)
        {
            loginResult = fHandleTalveniaProcess(credential);
            return (loginResult == Talvenia.InternalEntities.SYMETROConnectionResultEnum.Successful);
        }

        /// <summary>
        /// Decides what to do when an instance is running, by comparing the user it reports with
        /// the credential's user name. Null credential or user name: start it again and leave
        /// loginResult as it was. Same user: keep it if the session is valid, otherwise close and
        /// restart. Demonstration or empty user: close and restart. Anyone else:
        /// DifferentUserAlreadyLoggedIn, with nothing started.
        /// </summary>
        private bool HandleTalveniaAlreadyOpen(BravoNix.Entities.LoginCredential credential, ref Talvenia.InternalEntities.SYMETROConnectionResultEnum loginResult, bool autoBringToForeground)
        {
            // Read before the null test, so the running program is queried even when the answer is
            // not compared.
            string loggedInUserName = communicateTalvenia.ReadRunTimeSettingsFromTalvenia();

            if (credential == null || credential.UserName == null)
            {
                fHandleTalveniaProcess(credential);
            }
            else if (loggedInUserName.Equals(credential.UserName.ToLower().Trim()))
            {
                // The comparison above lower-cases and trims only the credential's name, so a
                // credential name 'ABC ' becomes 'abc' and matches a reported 'abc' but not a
                // reported 'ABC'.
                if (CheckValidSession(credential))
                {
                    if (autoBringToForeground)
                    {
                        if (fHandleTalveniaProcess(credential) == Talvenia.InternalEntities.SYMETROConnectionResultEnum.Successful)
                        {
                            loginResult = Talvenia.InternalEntities.SYMETROConnectionResultEnum.BackgroundSuccessTalveniaHasNowBeenRaised;
                        }
                    }

                    loginResult = Talvenia.InternalEntities.SYMETROConnectionResultEnum.Successful;
                }
                else
                {
                    // An invalid session leads to a close and restart, so the program is started
                    // with the credential's current session ID.
                    loginResult = fRestartTalvenia(credential);
                }
            }
            else if (loggedInUserName.Equals("demonstration user") || loggedInUserName.Equals(""))
            {
                // A running demonstration user, or one reporting an empty name, is replaced by a
                // restart with these credentials.
                loginResult = fRestartTalvenia(credential);
            }
            else
            {
                // Nothing is started here; DisplayLoginResult then tells the user someone else is
                // logged in.
                loginResult = Talvenia.InternalEntities.SYMETROConnectionResultEnum.DifferentUserAlreadyLoggedIn;
            }

            // True for Successful and for each of the three background-success values.
            return (loginResult == Talvenia.InternalEntities.SYMETROConnectionResultEnum.Successful || loginResult == Talvenia.InternalEntities.SYMETROConnectionResultEnum.BackgroundSuccess || loginResult == Talvenia.InternalEntities.SYMETROConnectionResultEnum.BackgroundSuccessTalveniaHasNowBeenRaised || loginResult == Talvenia.InternalEntities.SYMETROConnectionResultEnum.BackgroundSuccessCompanionsRequireUpdating);
        }

        /// <summary>
        /// Closes the window titled 'Talvenia' and, once the process is gone after the wait, starts
        /// it with the credentials and returns BackgroundSuccess; if it is still running, returns
        /// SYMETRORestart.
        /// </summary>
        private Talvenia.InternalEntities.SYMETROConnectionResultEnum fRestartTalvenia(BravoNix.Entities.LoginCredential credential)
        {
            Talvenia.InternalEntities.SYMETROConnectionResultEnum ret = Talvenia.InternalEntities.SYMETROConnectionResultEnum.Successful;

            // Asks the window titled "Talvenia" to close, as if the user clicked its close box. The
            // application may still refuse or prompt.
            int hWnd = Win32.FindWindow(null, "Talvenia");

            Win32.SendMessage(hWnd, Win32.WM_SYSCOMMAND, Win32.SC_CLOSE, 0);
            // Gives the application three seconds to exit before checking. If it is still running,
            // SYMETRORestart is returned instead of starting a second copy.
            Thread.Sleep(3000);

            if (fIsTalveniaOpen())
            {
                ret = Talvenia.InternalEntities.SYMETROConnectionResultEnum.SYMETRORestart;
            }
            else
            {
                // BackgroundSuccess is returned whatever fHandleTalveniaProcess reports.
                fHandleTalveniaProcess(credential);
                ret = Talvenia.InternalEntities.SYMETROConnectionResultEnum.BackgroundSuccess;
            }

            return ret;
        }

        /// <summary>
        /// True when any process on this machine has the process name held in assemblyName.
        /// </summary>
        private bool fIsTalveniaOpen()
        {
            Process[] allRunningProcesses = Process.GetProcessesByName(assemblyName);

            return allRunningProcesses.Length > 0;
        }

        /// <summary>
        /// Starts the executable in applicationPath through the shell, passing the quoted user
        /// name, the quoted memorable data and the session ID when a credential is given. Returns
        /// Successful once Start returns and SetupIncorrect for any exception, such as a missing
        /// file.
        /// </summary>
        private Talvenia.InternalEntities.SYMETROConnectionResultEnum fHandleTalveniaProcess(BravoNix.Entities.LoginCredential credential)
        {
            try
            {
                Process myProcess = new Process();

                Trace.Write("Attempting to launch talvenia...");

                myProcess.StartInfo.RedirectStandardOutput = false;

                myProcess.StartInfo.FileName = Path.Combine(applicationPath, applicationEXE);

                myProcess.StartInfo.WorkingDirectory = applicationPath;

                Trace.WriteLine("Filename: " + myProcess.StartInfo.FileName);

                if (credential != null)
                {
                    // Example: user name 'jo smith', memorable data 'abc' and session 42 give the
                    // arguments "jo smith" abc 42. The session ID is appended as it is, without
                    // QuoteArgument.
                    myProcess.StartInfo.Arguments = QuoteArgument(credential.UserName) + " " + QuoteArgument(credential.MemorableData) + " " + credential.SessionID;
                    // Only the user name goes to the trace; the memorable data stays out of the
                    // log.
                    Trace.WriteLine("Arguments: " + credential.UserName + " (credentials hidden)");
                }

                // Shell execution matches RedirectStandardOutput being false above, since output
                // redirection is not allowed together with UseShellExecute.
                myProcess.StartInfo.UseShellExecute = true;
                myProcess.Start();
                // Dispose releases only this Process object; the started program keeps running.
                myProcess.Dispose();

                return Talvenia.InternalEntities.SYMETROConnectionResultEnum.Successful;
            }
            catch (Exception e)
            {
                Trace.WriteLine("Exception: " + e.ToString());
                return Talvenia.InternalEntities.SYMETROConnectionResultEnum.SetupIncorrect;
            }

        }

        /// <summary>
        /// Quotes one argument so the usual Windows command-line parsing gives back exactly the
        /// value. Backslashes count only before a double quote or the closing quote, where they are
        /// doubled, and each embedded quote gets one extra backslash.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Null is treated as empty, and an empty value is then written as two double quotes so
            // the argument still takes its place.
            if (value == null)
            {
                value = string.Empty;
            }

            // Non-empty values without space, tab, newline, vertical tab or double quote are
            // returned untouched, even when they hold backslashes.
            if (value.Length > 0 && value.IndexOfAny(new char[] { ' ', '\t', '\n', '\v', '"' }) < 0)
            {
                return value;
            }

            StringBuilder sb = new StringBuilder("\"");
            // Backslashes seen since the last other character, held back until it is known what
            // follows them.
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (c == '"')
                {
                    // Backslashes before a quote are doubled and one more escapes the quote: a,
                    // one backslash, quote, b is written as a, three backslashes, quote, b, which
                    // parses back to the input.
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    // Backslashes not followed by a quote are literal and written as they came.
                    sb.Append('\\', backslashes);
                }

                sb.Append(c);
                backslashes = 0;
            }

            // Trailing backslashes are doubled so they do not escape the closing quote: 'a b' plus
            // one trailing backslash becomes quote, a b, two backslashes, quote.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Asks the web service about the credential's session; only SuccessValidSession counts as
        /// valid.
        /// </summary>
        private bool CheckValidSession(BravoNix.Entities.LoginCredential credential)
        {
            return (SymetroControlWebService.SessionCheckResultEnum.SuccessValidSession == mUV.SymetroControlWebReference.CheckSessionID(credential.ToObjectArray()));
        }

        /// <summary>
        /// Shows the proxy settings form; OK returns true, any other result shows a warning and
        /// returns false. The form is disposed either way.
        /// </summary>
        private bool ConfigureProxySettings()
        {
            bool setProxySettings = false;
            ConfigureProxySettings proxySettingsForm = new ConfigureProxySettings(mUV);
            
            if (proxySettingsForm.ShowDialog() == DialogResult.OK)
            {
                setProxySettings = true;
            }
            else
            {
                MessageBox.Show("The proxy settings have not been changed.", SystemRes.SystemCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                setProxySettings = false;
            }
            proxySettingsForm.Dispose();

            return setProxySettings;
        }

        /// <summary>
        /// Runs the login check and, if a WebException escapes it, handles proxy trouble through
        /// dialogs. Returns true only when loginResult ends as Successful.
        /// </summary>
        private bool CheckConnectionAndLoginCredential(ref object credential, ref Talvenia.InternalEntities.SYMETROConnectionResultEnum loginResult)
        {
            try
            {
                loginResult = CheckLoginCredentials(ref credential);
            }
            catch (WebException webExc)
            {
                Application.DoEvents();
                // A proxy asking for credentials is recognised by its message text. After OK the
                // whole check starts over, which can repeat as long as the proxy keeps refusing
                // and the user keeps pressing OK.
                if (webExc != null && webExc.Message.IndexOf("Proxy Authentication Required") >= 0)
                {
                    frmProxyLogin proxyCredentialsForm = new frmProxyLogin(mUV);
                    Talvenia.General.MessageBox.ShowSimpleAlertBox("Your proxy server requires that you enter a username and password in order to connect to the Internet.");
                    proxyCredentialsForm.ShowDialog();
                    if (proxyCredentialsForm.DialogResult == DialogResult.OK)
                    {
                        NetworkCredential proxyCredentials = proxyCredentialsForm.Credentials;
                        // DefaultWebProxy is process-wide, so these credentials also apply to
                        // later web requests that use the default proxy.
                        WebRequest.DefaultWebProxy.Credentials = proxyCredentials;
                        proxyCredentialsForm.Close();
                        return CheckConnectionAndLoginCredential(ref credential, ref loginResult);
                    }
                    else
                    {
                        proxyCredentialsForm.Close();
                    }
                }

                // Reached for any other WebException and also when the proxy login form was not
                // confirmed.
                DialogResult proxyResult = MessageBox.Show("The system cannot make a connection to the " + SystemRes.SystemCaption + " Centre across the Internet. This may be a result of a fault with your Internet connection or because your proxy settings are incorrect. Would you like to check your proxy settings?",
                    SystemRes.SystemCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

                if (proxyResult == DialogResult.Yes)
                {
                    if (this.ConfigureProxySettings())
                    {
                        // A single retry inside the catch block, so a WebException from it leaves
                        // this method to the caller's own catch.
                        loginResult = CheckLoginCredentials(ref credential);
                    }
                    else
                    {
                        loginResult = Talvenia.InternalEntities.SYMETROConnectionResultEnum.ProxyIssue;
                    }
                }
                else
                {
                    loginResult = Talvenia.InternalEntities.SYMETROConnectionResultEnum.ProxyIssue;
                }
                
                Application.DoEvents();
            }

            return (loginResult == Talvenia.InternalEntities.SYMETROConnectionResultEnum.Successful);
        }

        /// <summary>
        /// Loops until the web service accepts a login, the user cancels, or the service returns
        /// another value. It first tries the supplied credentials and falls back to frmLogin when
        /// they are missing or rejected.
        /// </summary>
        private Talvenia.InternalEntities.SYMETROConnectionResultEnum CheckLoginCredentials(ref object credential)
        {
            BravoNix.Entities.LoginCredential loginCredentials;

            frmLogin loginForm = new frmLogin();
            
            // CheckLoginCredentials as the starting state means the supplied credentials go to the
            // service without showing the form.
            Talvenia.InternalEntities.SYMETROConnectionResultEnum result = Talvenia.InternalEntities.SYMETROConnectionResultEnum.CheckLoginCredentials;

            try
            {
                loginCredentials = (BravoNix.Entities.LoginCredential)credential;
                // A wrong type or any null field throws into the catch below.
                if (loginCredentials.UserName == null || loginCredentials.Password == null || loginCredentials.MemorableData == null) throw new Exception("Values are null");
            }
            catch (Exception)
            {
                // Both the local variable and the caller's reference get empty credentials, and
                // InvalidLogin then opens the login form on the first pass.
                credential = loginCredentials = new BravoNix.Entities.LoginCredential("", "", "");
                result = Talvenia.InternalEntities.SYMETROConnectionResultEnum.InvalidLogin;
            }

            // Each pass first acts on the last result, then calls the service. A service result of
            // UserCancelled ends the loop here; every other exit is a return inside the switch.
            while (result != Talvenia.InternalEntities.SYMETROConnectionResultEnum.UserCancelled)
            {
                switch (result)
                {
                    case Talvenia.InternalEntities.SYMETROConnectionResultEnum.Successful:
                        // Records in the app config that a login succeeded, removing any earlier
                        // value before adding and saving it.
                        mUV.appConfigFile.Remove("EverLaunchedFromSYMETRO");
                        mUV.appConfigFile.AddValue("EverLaunchedFromSYMETRO", "1");
                        mUV.appConfigFile.Save();

                        return result;

                    case Talvenia.InternalEntities.SYMETROConnectionResultEnum.CheckLoginCredentials:
                        break;

                    case Talvenia.InternalEntities.SYMETROConnectionResultEnum.InvalidLogin:
                        // The alert is skipped for user names shorter than eight characters, which
                        // includes the empty ones from the catch above, so going straight to the
                        // form shows no error.
                        if (loginCredentials.UserName.Length >= 8)
                        {
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("Unfortunately, the login details you supplied are incorrect. Please try again");
                        }
                        if (loginForm.ShowDialog() != DialogResult.OK)
                        {
                            return Talvenia.InternalEntities.SYMETROConnectionResultEnum.UserCancelled;
                        }
                        else
                        {
                            Application.DoEvents();
                            credential = loginCredentials = loginForm.GetLoginCredential();
                        }
                        break;

                    // Any other value, such as OtherError set after an exception on the first
                    // pass, is returned to the caller as is.
                    default:
                        return result;
                }

                // Stays -1 unless LoginAndCreateSession fills it, and is stored on the credentials
                // even when the login failed.
                int sessionID = -1;

                loginCredentials.PopulateHostAndIP();
                // Version is set to SystemRes.SystemVersion before every attempt.
                loginCredentials.Version = SystemRes.SystemVersion;


                try
                {
                    // The 7.5-second timeout applies only to the login call; the finally restores
                    // 60 seconds for later service calls even when the call throws.
                    mUV.SymetroControlWebReference.Timeout = 7500;
                    // The service's return value is cast straight onto
                    // SYMETROConnectionResultEnum, so its codes have to line up with the enum
                    // values.
                    result = (Talvenia.InternalEntities.SYMETROConnectionResultEnum)mUV.SymetroControlWebReference.LoginAndCreateSession(loginCredentials.ToObjectArray(), ref sessionID);
                }
                catch (WebException exc)
                {
                    // Network failures go up to CheckConnectionAndLoginCredential, which handles
                    // the proxy prompts.
                    throw exc;
                }
                catch (Exception exc)
                {
                    // Other failures are shown. A first pass with the supplied credentials would
                    // repeat the same call, so it ends as OtherError; after the form, the form is
                    // shown again.
                    MessageBox.Show(exc.ToString()); 
                    if (result == Talvenia.InternalEntities.SYMETROConnectionResultEnum.CheckLoginCredentials) result = Talvenia.InternalEntities.SYMETROConnectionResultEnum.OtherError;
                }
                finally
                {
                    mUV.SymetroControlWebReference.Timeout = 60000;
                }

                // The caller's reference gets the updated credentials after every attempt, so it
                // ends with the last session ID.
                loginCredentials.SessionID = sessionID;
                credential = loginCredentials;
            }

            return result;
        }

        /// <summary>
        /// Turns an internal result into LoginResultEnum and shows the matching alert. justLaunch
        /// picks the table for starting the program; otherwise the send table is used, whose alerts
        /// name the email or text screen.
        /// </summary>
        public BravoNix.Entities.LoginResultEnum DisplayLoginResult(Talvenia.InternalEntities.SYMETROConnectionResultEnum loginResult, bool justLaunch, BravoNix.Entities.Devices devices)
        {
            // Returned unchanged for any result no case names; in the launch table that includes
            // OtherError and OtherError2.
            BravoNix.Entities.LoginResultEnum ret = new BravoNix.Entities.LoginResultEnum();

            if (justLaunch)
            {
                switch (loginResult)
                {
                    case InternalEntities.SYMETROConnectionResultEnum.BackgroundSuccessTalveniaHasNowBeenRaised:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.Successful;
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.DemonstrationAccount:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.FailureProgram;
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("Unfortunately, your Talvenia account is locked and the message cannot be inserted. Please email Talvenia Support on support@vendor.example to arrange for it to be reset.");
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.DemoServerAccessError:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.FailureProgram;
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("Unfortunately, your Talvenia account is locked and the message cannot be inserted. Please email Talvenia Support on support@vendor.example to arrange for it to be reset.");
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.ProxyIssue:
                        {
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("Talvenia cannot connect to the data centre across the Internet. Please check your Internet connection and try again.");
                            ret = BravoNix.Entities.LoginResultEnum.FailureInternet;
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.InvalidLogin:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.FailureProgram;
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.DifferentUserAlreadyLoggedIn:
                        {
                            // In launch mode another user being logged in still maps to
                            // Successful, so Launch returns true after the alert; the send table
                            // maps the same value to OpenProblem.
                            ret = BravoNix.Entities.LoginResultEnum.Successful;
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("Talvenia is logged in as another user. Please ask the user to close Talvenia and re-launch it from the left hand toolbar.");
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.ServerUnavailable:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.ServerUnavailable;
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("Talvenia is currently unavailable whilst maintenance is performed. Please try again soon.");
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.SetupIncorrect:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.FailureProgram;
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("Talvenia could not be opened. Please check that it is installed on this workstation.");
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.SYMETRORestart:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.OpenProblem;
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("Talvenia needs to restart. Please close Talvenia and re-launch it from the left hand toolbar.");
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.Successful:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.Successful;
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.BackgroundSuccessCompanionsRequireUpdating:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.Successful;
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.BackgroundSuccess:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.Successful;
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.UserCancelled:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.UserCancelled;
                            break;
                        }
                }
            }
            else
            {
                // Any devices value with the EMail bit set gets the email screen wording;
                // everything else reads as the text screen.
                string devicesString = string.Empty;
                
                //Email or Text
                if ((devices & BravoNix.Entities.Devices.EMail) == BravoNix.Entities.Devices.EMail)
                {
                    devicesString = "'Send an email' screen";
                }
                else
                {
                    devicesString = "'Send a text' screen";
                }
                
                switch (loginResult)
                {
                    case InternalEntities.SYMETROConnectionResultEnum.BackgroundSuccessTalveniaHasNowBeenRaised:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.Successful;
                            break;
                        }	
                    
                    case InternalEntities.SYMETROConnectionResultEnum.DemonstrationAccount:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.OtherProblem;
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("Unfortunately, your Talvenia account is locked and the message cannot be inserted. Please email Talvenia Support on support@vendor.example to arrange for it to be reset.");
                            break;
                        
                        }
                    case InternalEntities.SYMETROConnectionResultEnum.DemoServerAccessError:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.OtherProblem;
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("Unfortunately, your Talvenia account is locked and the message cannot be inserted. Please email Talvenia Support on support@vendor.example to arrange for it to be reset.");
                            break;
                        }	
                    
                    case InternalEntities.SYMETROConnectionResultEnum.ProxyIssue:
                        {
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("Talvenia cannot connect to the data centre across the Internet. Please check your Internet connection and try again.");
                            ret = BravoNix.Entities.LoginResultEnum.FailureInternet;
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.InvalidLogin:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.OtherProblem;
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.DifferentUserAlreadyLoggedIn:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.OpenProblem;
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("Talvenia is logged in as another user. Please ask the user to close Talvenia and re-launch it from the left hand toolbar. Your new message will be displayed on the " + devicesString + ".");
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.ServerUnavailable:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.ServerUnavailable;
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("Talvenia is currently unavailable whilst maintenance is performed. Please try again soon.");
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.SetupIncorrect:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.FailureProgram;
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("Talvenia could not be opened. Please check that it is installed on this workstation.");
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.SYMETRORestart:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.OpenProblem;
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("Talvenia needs to restart. Please close it down and re-launch it from the left hand toolbar. Your new message will be displayed on the " + devicesString + ".");
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.OtherError2:
                        {
                            // OtherError2 is what both sending methods set when the service does
                            // not insert the message.
                            ret = BravoNix.Entities.LoginResultEnum.OtherProblem;
                            Talvenia.General.MessageBox.ShowSimpleAlertBox("This message could not be created. Try performing a SYMETRO 'School member import' in Talvenia.");
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.OtherError:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.OtherProblem;
                            
                            // The user-role hint is shown only when devices is neither EMail nor
                            // EMailAndText.
                            if ((devices == BravoNix.Entities.Devices.EMail) || (devices == BravoNix.Entities.Devices.EMailAndText))
                            {
                                Talvenia.General.MessageBox.ShowSimpleAlertBox("An unexpected error occurred whilst creating the message. Please try again.");
                            }
                            else
                            {
                                Talvenia.General.MessageBox.ShowSimpleAlertBox("An unexpected error occurred whilst creating the message. It is possible that your user role does not allow you to send text messages. Please try again and if the problem persists, ask your Talvenia administrator for assistance.");
                            }
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.UserCancelled:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.UserCancelled;
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.BackgroundSuccessCompanionsRequireUpdating:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.Successful;
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.BackgroundSuccess:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.Successful;
                            break;
                        }
                    
                    case InternalEntities.SYMETROConnectionResultEnum.Successful:
                        {
                            ret = BravoNix.Entities.LoginResultEnum.Successful;
                            break;
                        }
                }
            }
            return ret;
        }
    }
}
