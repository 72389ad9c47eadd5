using System;

namespace Talvenia.Entities
{
    /// <summary>
    /// Summary description for LinkedMemberDetails.
    /// </summary>
    [Serializable]
    public class LinkedMemberDetails
	{
        public long SchoolMemberID;

		public string FullName;

        public string SchoolName;

        public string Relationship;

        public string PrimeContact;
        #region Constructors
		/// <summary>
        /// Initializes a new instance of the LinkedMemberDetails class.
		/// </summary>
		/// <returns></returns>
		public LinkedMemberDetails()
		{

        }
        
        /// <summary>
        /// Initializes a new instance of the LinkedMemberDetails class with provided variables.
        /// </summary>
        /// <param name="schoolMemberID">SchoolMemberID</param>
        /// <param name="fullName">FullName</param>
        /// <param name="schoolName">SchoolName</param>
        /// <param name="relationship">Relationship</param>
        /// <param name="primeContact">PrimeContact</param>
        /// <returns></returns>
        public LinkedMemberDetails(long schoolMemberID, string fullName, string schoolName, string relationship, string primeContact)
        {
            // Stores the values as given, with no checks.
            this.SchoolMemberID = schoolMemberID;
            this.FullName = fullName;
            this.SchoolName = schoolName;
            this.Relationship = relationship;
            this.PrimeContact = primeContact;
        }
        #endregion
	}
}
