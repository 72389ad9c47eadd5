namespace Talvenia.MIS.Entities
{
    /// <summary>
    /// Temporary entity used to return email addresses from SYMETRO' StudentContactSymetroWebServices.GetAllContactsWithDetails
    /// call.
    /// 
    /// Contains confidential information.
    /// </summary>
    public class MemberEmail
    {
        /// <summary>
        /// Gets or sets the member's ID number in SYMETRO.
        /// </summary>
        public string MemberId { get; set; }

        /// <summary>
        /// Gets or sets a Boolean value indicating whether this email address is the member's main email
        /// address account.
        /// </summary>
        public bool IsMain { get; set; }

        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        public string Email { get; set; }
    }
}
