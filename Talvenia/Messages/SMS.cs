using System;
using Talvenia.Entities;
using Talvenia.Messages;
using System.Data;

namespace Talvenia.Messages
{
    /// <summary>
    /// Holds an SMS body, its recipients and send options, plus a flag showing whether the body has
    /// changed since load.
    /// </summary>
    public class SMS
    {
        private long _messageID;
        private string _bodyText;
        private bool _primeParentOnly;
        private bool _sendSMSToOnlyRecipientsWithoutEmail;
        private DataView _recipients;
        private bool _messageChanged;
        /// <summary>
        /// -1 is the route id until one is set.
        /// </summary>
        private int _textSendRouteId = -1;

        public SMS()
        {
        }

        public SMS(long messageID, string bodyText, bool primeParentOnly, DataView recipients, bool sendSMSToOnlyRecipientsWithoutEmail, int textSendRoute)
        {
            _messageID = messageID;
            _bodyText = bodyText;
            _primeParentOnly = primeParentOnly;
            _recipients = recipients;
            _messageChanged = false;
            _sendSMSToOnlyRecipientsWithoutEmail = sendSMSToOnlyRecipientsWithoutEmail;
            _textSendRouteId = textSendRoute;
        }

        /// <summary>
        /// A message built only from id, body and prime-parent flag starts marked as changed; the
        /// others start unchanged unless told otherwise.
        /// </summary>
        public SMS(long messageID, string bodyText, bool primeParentOnly)
        {
            _messageID = messageID;
            _bodyText = bodyText;
            _primeParentOnly = primeParentOnly;
            _messageChanged = true;
        }

        public SMS(long messageID, string bodyText, bool primeParentOnly, DataView recipients, bool messageChanged, bool sendSMSToOnlyRecipientsWithoutEmail, int textSendRoute)
        {
            _messageID = messageID;
            _bodyText = bodyText;
            _primeParentOnly = primeParentOnly;
            _recipients = recipients;
            _messageChanged = messageChanged;
            _sendSMSToOnlyRecipientsWithoutEmail = sendSMSToOnlyRecipientsWithoutEmail;
            _textSendRouteId = textSendRoute;
        }



        /// <summary>
        /// Shallow copy: the clone shares the same recipients DataView instance.
        /// </summary>
        public SMS Clone()
        {
            SMS clone = new SMS(_messageID, _bodyText, _primeParentOnly, _recipients, _messageChanged, _sendSMSToOnlyRecipientsWithoutEmail, _textSendRouteId);
            return clone;
        }

        /// <summary>
        /// Uses Convert.ToInt64 for the id, so any numeric id type is accepted here. The route id
        /// is not read and stays -1.
        /// </summary>
        public SMS(object[] SMSObject, DataView recipients)
        {
            _messageID = Convert.ToInt64(SMSObject[0]);
            _bodyText = (string)SMSObject[1];
            _primeParentOnly = (bool)SMSObject[2];
            _recipients = recipients;
            _messageChanged = false;
        }

        /// <summary>
        /// Expects the ToObjectArray layout. The casts are exact, so a boxed int id or a missing
        /// fourth item throws.
        /// </summary>
        public SMS(object[] SMSObject)
        {
            _messageID = (long)SMSObject[0];
            _bodyText = (string)SMSObject[1];
            _primeParentOnly = (bool)SMSObject[2];
            _messageChanged = false;
            _textSendRouteId=(int)SMSObject[3];
        }

        public long MessageID
        {
            get
            {
                return _messageID;
            }
        }

        public string BodyText
        {
            get
            {
                return _bodyText;
            }
            // Null is ignored, and assigning the same text leaves MessageChanged untouched.
            set
            {
                if (value != null &&
                    _bodyText != value)
                {
                    _bodyText = value;
                    _messageChanged = true;
                }
            }
        }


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

        public bool MessageChanged
        {
            get
            {
                return _messageChanged;
            }
            set
            {
                _messageChanged = value;
            }
        }

        public bool SendSMSToOnlyRecipientsWithoutEmail
        {
            get
            {
                return _sendSMSToOnlyRecipientsWithoutEmail;
            }
            set
            {
                _sendSMSToOnlyRecipientsWithoutEmail = value;
            }
        }

        /// <summary>
        /// The layout is id, body, prime-parent flag, route id, matching the one-argument object[]
        /// constructor; recipients and the changed flags are not included.
        /// </summary>
        public object[] ToObjectArray()
        {
            return new object[] { _messageID, _bodyText, _primeParentOnly, _textSendRouteId };
        }

        public int TextSendRouteId
        {
            get
            {
                return _textSendRouteId;
            }
            set
            {
                _textSendRouteId = value;
            }
        }
    }

    [Serializable()]
    public class MessageRecipient
    {
        public long DatabaseID;
        public long SchoolMemberID;
        public SchoolMembers.MemberUserRelationshipEnum Relationship;
        /// <summary>
        /// New recipients default to insertion.
        /// </summary>
        public Merge.DatabaseActionEnum ActionForThisRecord = Merge.DatabaseActionEnum.Insert;


        public MessageRecipient()
        {
        }

        public MessageRecipient(long schoolMemberID, SchoolMembers.MemberUserRelationshipEnum relationship)
        {
            SchoolMemberID = schoolMemberID;
            Relationship = relationship;
        }

        public MessageRecipient(long schoolMemberID, SchoolMembers.MemberUserRelationshipEnum relationship, Merge.DatabaseActionEnum actionForThisRecord)
        {
            SchoolMemberID = schoolMemberID;
            Relationship = relationship;
            ActionForThisRecord = actionForThisRecord;
        }

        /// <summary>
        /// Maps Themself to 'T' and Parent to 'G'; any other relationship reads as 'T'. Setting any
        /// other character leaves Relationship unchanged.
        /// </summary>
        public char RoleRestriction
        {
            get
            {
                switch (Relationship)
                {
                    case SchoolMembers.MemberUserRelationshipEnum.Themself:
                        return 'T';
                    case SchoolMembers.MemberUserRelationshipEnum.Parent:
                        return 'G';

                }
                return 'T';
            }
            set
            {
                switch (value)
                {
                    case 'T':
                        Relationship = SchoolMembers.MemberUserRelationshipEnum.Themself;
                        break;
                    case 'G':
                        Relationship = SchoolMembers.MemberUserRelationshipEnum.Parent;
                        break;
                }
            }
        }
    }
}
