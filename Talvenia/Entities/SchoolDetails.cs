using System;

namespace Talvenia.Entities
{
    /// <summary>
    /// The school's part of a self-service registration.
    /// </summary>
    [Serializable]
    public class SchoolDetails
    {
        /// <summary>
        /// These are public fields, not properties. [Serializable] serializes fields by name, so
        /// renaming one changes the serialized form that is read back.
        /// </summary>
        public string SchoolName;
        public string Address1;
        public string Address2;
        public string Address3;
        public string Address4;
        public string PostCode;
        public string Phone;
        public string BillContactEmail;
        public string BillContactForename;
        public string BillContactSurname;
        public string BillContactTitle;
        public string BillContactPhone;
        public long LEAID;
        public int NumberOnRoll;
        public string SchoolAttendEmail;
        public string SchoolForwardEmail;
        public int ProductTypeID;
        public int SubscriptionTypeID;
    }
}
