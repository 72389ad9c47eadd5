using System.Collections.Generic;

namespace Talvenia.MIS.Entities
{
    /// <summary>
    /// A student's contact as read from SYMETRO, with the contact's numbers and e-mail addresses.
    /// Priority and ParentalResponsibility hold the text form of the link's values.
    /// </summary>
    public class MemberLinkedParent
    {
        public string StudentID { get; set; }
        public string ParentID { get; set; }
        public string ParentForename { get; set; }
        public string ParentSurname { get; set; }
        public string ParentTitle { get; set; }
        public string ParentSalutation { get; set; }
        public string ParentAddressee { get; set; }
        public string Priority { get; set; }
        public string ParentalResponsibility { get; set; }
        public List<MemberPhone> TelephoneNumbers { get; set; }
        public List<MemberEmail> EmailAddresses { get; set; }
    }
}
