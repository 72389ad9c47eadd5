namespace Talvenia.Entities
{
	/// <summary>
	/// Summary description for PostalAddress.
	/// </summary>
	public class PostalAddress
	{
		/// <summary>
		/// -1 marks an address without a database id; every text field starts empty rather than
		/// null.
		/// </summary>
		public int AddressID=-1;
		public string HouseNo=string.Empty;
		public string HouseName=string.Empty;
		public string Address1=string.Empty;
		public string Address2=string.Empty;
		public string District=string.Empty;
		public string Town=string.Empty;
		public string County=string.Empty;
		public string Postcode=string.Empty;
		public string Country=string.Empty;
		public string SingleLineAddress=string.Empty;

		public PostalAddress()
		{ 
		}
	}
}
