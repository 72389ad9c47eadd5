#region TalveniaObjects

using System;
using Talvenia.Entities;
using Talvenia.Messages;

#endregion
namespace Talvenia.SchoolMembers
{
	/// <summary>
	/// Summary description for LinkedPerson.
	/// </summary>
    [Serializable]
	public class LinkedPerson
	{
		/// <summary>
		/// -1 marks a contact not yet saved; IsNewRecord depends on this value.
		/// </summary>
		public long UserSCMID = -1;
        public string Forename = string.Empty;
        public string Surname = string.Empty;
        public MobileNumber MobileNumber = new MobileNumber();
        public string EmailAddress = "";
        #region SYMETRO Entities

        public long SchoolMemberID;
        public int SYMETROContactPriority = 1;
        public bool ContactBySMS;
        public bool ContactByEmail;
        public bool ImportIn;
        public Targets target;
        public bool NonResident;
        public bool ParentalResponsibility;
        public int SYMETROContactPersonID;
        public bool SYMETROContactRemoved;
        public int SYMETROSchoolMemberMISID = -1;
        public string SYMETROFirstLanguage;
        /// <summary>
        /// Users can manually opt out contact
        /// </summary>
        public bool OptOut;
        /// <summary>
        /// Contacts whoms SMS numbers have changed in SYMETRO must be processed as new records at least the first time
        /// </summary>
        public bool SMSNumberChanged;
        /// <summary>
        /// Contacts whoms email addresses have changed in SYMETRO must be processed as new records at least the first time
        /// </summary>
        public bool EmailAddressChanged;

        #endregion
        public bool SendEmailConfirmation = true;
        public bool SendSMSConfirmation = true;

		public LinkedPerson()
		{
		}
        /// <summary>
        /// Used to build text for warnings before linking or editing
        /// </summary>
        /// <param name="schoolMemberForename"></param>
        /// <param name="schoolMemberSurname"></param>
        /// <returns></returns>
        public string GenerateMessageWarning(string schoolMemberForename, string schoolMemberSurname)
        {
            string message = "";
            string question = "";
            string middle = Forename + ' ' + Surname + " to confirm the link with " + schoolMemberForename + " " + schoolMemberSurname + ". ";            
            if (IsNewRecord) //this is a new record - we haven't transferred required values to SYMETROContactTransfer yet.
            {
                // SMS confirmation only, either because email is off or because its confirmation
                // is suppressed.
                if (ContactBySMS && SendSMSConfirmation && (!ContactByEmail || (ContactByEmail && !SendEmailConfirmation)))
                {
                    message = "A text message will now be sent to ";
                    question = "This will use one SMS credit. Are you happy to continue?";
                }
                else if (ContactBySMS && SendSMSConfirmation && ContactByEmail && SendEmailConfirmation)
                {
                    message = "An email and text message will now be sent to ";
                    question = "This will use one SMS credit. Are you happy to continue?";
                }
                else if ((!ContactBySMS || (ContactBySMS && !SendSMSConfirmation)) && ContactByEmail && SendEmailConfirmation)
                {
                    message = "An email will now be sent to ";
                    question = "Are you happy to continue?";
                }
                else if (!ContactBySMS && !ContactByEmail)
                {
                    message = "No contact method has been configured for ";
                    middle = Forename + ' ' + Surname + ". ";
                    question = "Are you happy to continue?";
                }
                else
                {
                    message = "Are you happy to add ";
                    middle = Forename + ' ' + Surname;
                    question = "?";
                }
            }

            else //this is an edit
            {
                // For edits, only changed details trigger confirmations; which channels are
                // enabled does not matter here.
                middle = Forename + ' ' + Surname + " to confirm the change to their contact details. ";
                if (SMSNumberChanged && SendSMSConfirmation && (!EmailAddressChanged || !SendEmailConfirmation))
                {
                    message = "A text message will now be sent to ";
                    question = "This will use one SMS credit. Are you happy to continue?";
                }
                else if (SMSNumberChanged && SendSMSConfirmation && EmailAddressChanged && SendEmailConfirmation)
                {
                    message = "An email and text message will now be sent to ";
                    question = "This will use one SMS credit. Are you happy to continue?";
                }
                else if ((!SMSNumberChanged || !SendSMSConfirmation) && EmailAddressChanged && SendEmailConfirmation)
                {
                    message = "An email will now be sent to ";
                    question = "Are you happy to continue?";
                }
                else
                {
                    message = "Are you happy to make these changes to the details for ";
                    middle = Forename + ' ' + Surname;
                    question = "?";
                }
            }
            return message + middle + question;
        }

        /// <summary>
        /// Used to identify edits rather than new records.
        /// </summary>
        public bool IsNewRecord
        {
            get
            {
                return UserSCMID == -1;
            }
        }
        /// <summary>
        /// Returns a clone of the existing object
        /// </summary>
        public LinkedPerson Copy()
        {
            return (LinkedPerson) this.MemberwiseClone();
        }
        /// <summary>
        /// When a user has opted out, make sure there are no details of their email or mobile number.
        /// </summary>
        public void PurgeContactPreferencesForOptOut()
        {
            EmailAddress = "";
            // Assigns a new instance rather than clearing the old one, so copies made by Copy keep
            // their number.
            MobileNumber = new MobileNumber();
            ContactByEmail = false;
            ContactBySMS = false;
            OptOut = true;
        }
	}
}
