namespace Talvenia.MIS.Entities
{
    /// <summary>
    /// Temporary entity used to return a member's mobile number read from SYMETRO.
    /// 
    /// Contains confidential information.
    /// </summary>
    public class MemberPhone
    {
        /// <summary>
        /// Gets or sets the member's ID number in SYMETRO.
        /// </summary>
        public string MemberId { get; set; }

        /// <summary>
        /// Gets or sets a Boolean value indicating whether this is the member's main number.
        /// </summary>
        public bool IsMain { get; set; }

        /// <summary>
        /// Gets or sets the phone number.
        /// </summary>
        public string Phone { get; set; }
    }
}
