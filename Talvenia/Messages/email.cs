using System;
using System.Data;
using BravoNix.Entities;

namespace Talvenia.Messages
{
	/// <summary>
	/// Email message object<br></br>
	/// Stores the message, recipients and attachments information
	/// </summary>
	public class Email
	{
		#region Fields & Properties
		private long _messageID;
		private string _subject;
		private string _bodyHTML;
		private string _bodyText;
		private bool _primeParentOnly;
		private string _imageBasePath;
        private DataTable _attachments;
        private DataView _recipients;
		private bool _messageChanged;
        private VariableAttachmentSettings _variableAttachmentSettings;

		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the Email class
		/// </summary>
		/// <param name="messageID">Unique ID for the message set on the <see cref="MessageCentral"/> server</param>
		/// <param name="subject">Message subject</param>
		/// <param name="bodyHTML">Message body in HTML format</param>
		/// <param name="bodyText">Message body in plain text format</param>
		/// <param name="primeParentOnly">Indicates that only the prime parent should be contacted from the recipients list</param>
		/// <param name="imageBasePath">Base path for rich text images included in the message</param>
		/// <param name="attachments">DataTable containing the attachments</param>
		/// <param name="recipients">DataView containing recipients list</param>
        public Email(long messageID, string subject, string bodyHTML, string bodyText, bool primeParentOnly, string imageBasePath, DataTable attachments, DataView recipients, VariableAttachmentSettings variableAttachmentSettings)
		{
			_messageID = messageID;
			_subject = subject;
			_bodyHTML = bodyHTML;
			_bodyText = bodyText;
			_primeParentOnly = primeParentOnly;
			_imageBasePath = imageBasePath;
			_attachments = attachments;
			_recipients = recipients;
            _variableAttachmentSettings = variableAttachmentSettings;
			//Message is a new message, so has not changed by definition
			_messageChanged = false;
		}

        // created to allow a clone of a message to be passed as a single object
        public Email(long messageID, string subject, string bodyHTML, string bodyText, bool primeParentOnly, string imageBasePath, DataTable attachments, DataView recipients, VariableAttachmentSettings variableAttachmentSettings, bool messageChanged)
        {
            _messageID = messageID;
            _subject = subject;
            _bodyHTML = bodyHTML;
            _bodyText = bodyText;
            _primeParentOnly = primeParentOnly;
            _imageBasePath = imageBasePath;
            _attachments = attachments;
            _recipients = recipients;
            _variableAttachmentSettings = variableAttachmentSettings;
            _messageChanged = messageChanged;
        }
        /// <summary>
        /// method used only for error messages where the bodytext is supplied
        /// used for SMS dispatches\Email dispatches
        /// </summary>
        /// <param name="messageID"></param>
        /// <param name="bodyText"></param>
        /// <param name="primeParentOnly"></param>
        public Email(long messageID, string bodyText, bool primeParentOnly)
        {
            _messageID = messageID;
            _subject = "";
            _bodyText = bodyText;
            _bodyHTML = bodyText;
			_primeParentOnly = primeParentOnly;
            _imageBasePath = "";
            _messageChanged = true;
            _variableAttachmentSettings = new VariableAttachmentSettings(VariableAttachmentType.NotSelected, string.Empty);
        }

        /// <summary>
        /// Clone this email object
        /// </summary>
        /// <returns></returns>
        public Email Clone()
        {
             
             Email clonedEmail = new Email(this._messageID,this._subject, this._bodyHTML, this._bodyText, 
                                           this._primeParentOnly, this._imageBasePath, this._attachments,
                                           this._recipients, this._variableAttachmentSettings, this._messageChanged);
             
             return clonedEmail;
        }
		/// <summary>
		/// Initializes a new instance of the Email class based on an object array, such as one returned from a DataRowView
		/// </summary>
		/// <param name="emailObject">Object array containing email properties</param>
		/// <param name="attachments">DataTable containing the attachments</param>
		/// <param name="recipients">DataView containing recipients list</param>
		/// <remarks>Indexes are allocated in the array as follows:<br></br>
		/// 0: messageID (as an int)<br></br>
		/// 1: Subject (as a string)<br></br>
		/// 2: BodyHTML (as a string)<br></br>
		/// 3: BodyText (as a string)<br></br>
		/// 4: PrimeParentOnly (as a bool)<br></br>
		/// 5: ImageBasePath (as a string)
		/// </remarks>

        public Email(object[] emailObject, System.Data.DataTable attachments, System.Data.DataView recipients)
		{
			// Index 0 may be a boxed int (a DataRowView) or a long (ToObjectArray).
			_messageID = Convert.ToInt64(emailObject[0]);
			_subject = (string)emailObject[1];
			_bodyHTML = (string)emailObject[2];
			_bodyText = (string)emailObject[3];
			_primeParentOnly = (bool)emailObject[4];
			_imageBasePath = (string)emailObject[5];
            // Index 6 must exist and is read before index 7. A shorter array throws
            // IndexOutOfRange. Index 8 is optional and defaults to false.
            if (emailObject[6] != null)
            {
                bool publishToSchoolGateway = (emailObject.Length >= 9 && emailObject[8] is bool && (bool)emailObject[8]);
                _variableAttachmentSettings = new VariableAttachmentSettings((VariableAttachmentType)emailObject[6], (string)emailObject[7], publishToSchoolGateway);
            }
            else
                _variableAttachmentSettings = new VariableAttachmentSettings(VariableAttachmentType.NotSelected,string.Empty);

            
			_attachments = attachments;
			_recipients = recipients;
			//Message is a new message, so has not changed by definition
			_messageChanged = false;
		}

        /// <summary>
        /// Initializes a new instance of the Email class based on an object array, such as one returned from a DataRowView
        /// </summary>
        /// <param name="emailObject">Object array containing email properties</param>
        /// Does not contain attachments and attachments
        /// <remarks>Indexes are allocated in the array as follows:<br></br>
        /// 0: messageID (as a long)<br></br>
        /// 1: Subject (as a string)<br></br>
        /// 2: BodyHTML (as a string)<br></br>
        /// 3: BodyText (as a string)<br></br>
        /// 4: PrimeParentOnly (as a bool)<br></br>
        /// 5: ImageBasePath (as a string)
        /// </remarks>
        public Email(object[] emailObject)
        {
            // Matches the layout written by ToObjectArray, where index 0 is a long.
            _messageID = (long)emailObject[0];
            _subject = (string)emailObject[1];
            _bodyHTML = (string)emailObject[2];
            _bodyText = (string)emailObject[3];
            _primeParentOnly = (bool)emailObject[4];
            _imageBasePath = (string)emailObject[5];
            if (emailObject[6] != null)
            {
                bool publishToSchoolGateway = (emailObject.Length >= 9 && emailObject[8] is bool && (bool)emailObject[8]);
                _variableAttachmentSettings = new VariableAttachmentSettings((VariableAttachmentType)emailObject[6], (string)emailObject[7],publishToSchoolGateway);
            }
            else
                _variableAttachmentSettings = new VariableAttachmentSettings(VariableAttachmentType.NotSelected, string.Empty);


            //Message is a new message, so has not changed by definition
            _messageChanged = false;
        }

		#endregion

		#region Properties
		/// <summary>
		/// Unique ID for the message, set by <see cref="MessageCentral"/> server
		/// </summary>
		public long MessageID
		{
			get
			{
				return _messageID;
			}
		}

		/// <summary>
		/// Message subject
		/// </summary>
		public string Subject
		{
			get
			{
				return _subject;
			}
			set
			{
				//Properties may be changed to null when creating new message objects
				//If these are null, do not assign - leave the default values
				if (value != null &&
					_subject != value)
				{
					_subject = value;
					_messageChanged = true;
				}
			}
		}

		/// <summary>
		/// Message body in HTML format
		/// </summary>
		public string BodyHTML
		{
			get
			{
				//If the body is empty, return a skeleton HTML page
				// because the email creation expects well formed HTML
				if (_bodyHTML == null || _bodyHTML.Trim().Length == 0)
					_bodyHTML = "<HTML><BODY></BODY></HTML>";
				return _bodyHTML;
			}
			set
			{
				//Properties may be changed to null when creating new message objects
				//If these are null, do not assign - leave the default values
				if (value != null &&
                    _bodyHTML != value)
				{
					_bodyHTML = value;
					_messageChanged = true;
				}	
			}
		}

		/// <summary>
		/// Message body in plain text format
		/// </summary>
		public string BodyText
		{
			get
			{
				return _bodyText;
			}
			set
			{
				//Properties may be changed to null when creating new message objects
				//If these are null, do not assign - leave the default values
				if (value != null &&
					_bodyText != value)
				{
					_bodyText = value;
					_messageChanged = true;
				}	
			}
		}

		/// <summary>
		/// Prime parent flag
		/// </summary>
		/// <value>Indicates if the message is intended to be distributed only to the prime parent of each member</value>
		public bool PrimeParentOnly
		{
			get
			{
				return _primeParentOnly;
			}
			set
			{
				_primeParentOnly = value;
			}
		}

		/// <summary>
		/// Base path for rich text images
		/// </summary>
		/// <value>Path to base of rich text images - typically set to school SharedData folder as indicated by the % screen object</value>
		public string ImageBasePath
		{
			get
			{
				return _imageBasePath;
			}
			set
			{
				//Properties may be changed to null when creating new message objects
				//If these are null, do not assign - leave the default values
				if (value != null && _imageBasePath != value)
				{
					_imageBasePath = value;
					_messageChanged = true;
				}	
			}
		}


		/// <summary>
		/// DataTable containing message attachments
		/// </summary>
		/// <value>A message may contain any number of attachments, stored as BLOBs in the data provider</value>
		public DataTable Attachments
		{
			get
			{
				return _attachments;
			}
			set
			{
				_attachments = value;
			}
		}

		/// <summary>
		/// DataView containing recipients list
		/// </summary>
		/// <value>Contains the recipient details for the email, typically including the multiple targets in the SIQL address fields</value>
		public DataView Recipients
		{
			get
			{
				return _recipients;
			}
			set
			{
                _recipients = value;
			}
		}

        public VariableAttachmentSettings VariableAttachmentSettings
        {
            get
            {
                return _variableAttachmentSettings;
            }
            set
            {
                // Compares references, so assigning a different instance with equal contents still
                // marks the message changed.
                if ((object)_variableAttachmentSettings != (object)value)
                {
                    _messageChanged = true;
                }
                _variableAttachmentSettings = value;
            }
        }

		/// <summary>
		/// Flag to keep track of actions that require the message be updated
		/// </summary>
		public bool MessageChanged
		{
			get
			{
				return _messageChanged;
			}
			set
			{
				// The property can also clear the flag, for example after a save.
				if (value != _messageChanged)
					_messageChanged = value;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Returns an object array of the email properties
		/// </summary>
		/// <returns></returns>
		public object[] ToObjectArray()
		{
			object[] result;
            // Produces a nine-element layout matching what the object array constructors read.
            // VariableAttachmentSettings must not be null here.
            result = new object[] { _messageID, _subject, _bodyHTML, _bodyText, _primeParentOnly, _imageBasePath,_variableAttachmentSettings.AttachmentType,_variableAttachmentSettings.DependantSelection,_variableAttachmentSettings.PublishToSchoolGateway };
			return result;
		}
		#endregion
	}
}
