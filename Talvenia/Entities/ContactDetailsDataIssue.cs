using System;

namespace Talvenia.Entities
{
    /// <summary>
    /// A problem found reading a person's contact details from SYMETRO, reported to the Talvenia
    /// server for support (ImportData.HandleSYMETROException).
    /// </summary>
    [Serializable]
    public class ContactDetailsDataIssue
    {
        public int LinkedPersonSIMSID { get; set; }
        public int LinkedPersonSCID { get; set; }
        public string MethodName { get; set; }
        public string ErrorDescription { get; set; }
        public string LinkedPersonName { get; set; }
    }
}
