namespace Talvenia.Entities
{
    /// <summary>
    /// Structure of registration details for self service system
    /// </summary>
    [System.Serializable()]
    public class SelfServiceSchoolRegistrationDetails
    {
        public SchoolUserDetails User;
        public SchoolDetails School;
        /// <summary>
        /// -1 marks that no SMS bundle product was chosen.
        /// </summary>
        public int SMSBundleProductID = -1;
        /// <summary>
        /// Empty rather than null when no purchase order is given.
        /// </summary>
        public string PurchaseOrderNumber = string.Empty;
    }
}
