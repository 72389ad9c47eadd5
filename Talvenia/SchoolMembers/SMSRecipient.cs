/*
 * Holds an SMS recipient's name, mobile number split into three parts, and target, and converts it
 * to and from a seven-element object array.
 */
using Talvenia.Messages;

namespace Talvenia.SchoolMembers
{
    public class SMSRecipient
    {
        public long schoolMemberID;
        public string forename;
        public string surname;
        public string mobileInternationalCode;
        public string mobileSTDCode;
        public string mobileLocalCode;
        public Targets target;

        public SMSRecipient()
        {
        }

        /// <summary>
        /// Reads elements by fixed position in the order ToObjectArray writes them; an array
        /// shorter than seven throws IndexOutOfRangeException, and element 0 must be a boxed long,
        /// since unboxing a boxed int as long throws InvalidCastException.
        /// </summary>
        public SMSRecipient(object[] passedCredential)
        {
            schoolMemberID = (long)passedCredential[0];
            forename = (string)passedCredential[1];
            surname = (string)passedCredential[2];
            mobileInternationalCode = (string)passedCredential[3];
            mobileSTDCode = (string)passedCredential[4];
            mobileLocalCode = (string)passedCredential[5];
            target = (Targets)passedCredential[6];
        }

        /// <summary>
        /// Output passed back to the object array constructor rebuilds an equal set of fields.
        /// </summary>
        public object[] ToObjectArray()
        {
            object[] resultArray;
            resultArray = new object[] {
                schoolMemberID,
                forename,
                surname,
                mobileInternationalCode,
                mobileSTDCode,
                mobileLocalCode,
                target
            };

            return resultArray;
        }
    }
}
