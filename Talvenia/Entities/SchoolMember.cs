
namespace Talvenia.Entities
{
    /// <summary>
    /// Adds year and registration group to the value-string pair of a school member.
    /// </summary>
    public class SchoolMember : ValueStringPair
    {
        /// <summary>
        /// Year
        /// </summary>
        public string Year { get; set; }

        /// <summary>
        /// RegGroup
        /// </summary>
        public string RegGroup { get; set; }

    }

}
