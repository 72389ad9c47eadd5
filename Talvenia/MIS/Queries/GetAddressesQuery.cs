/*
 * Fetches every address from the data interface as XML and maps each Address element under
 * Addresses to a PostalAddress.
 */
namespace Talvenia.MIS.Queries
{
    using System.Collections.Generic;
    using System.Linq;
    using Talvenia.MIS.ExtensionMethods;
    using Talvenia.MIS.SyncGateway;
    using System.Xml.Linq;

    public class GetAddressesQuery : IDefineASIMSQuery<IList<PostalAddress>>
    {
        public IList<PostalAddress> Execute()
        {
            // Each field is read by element name with ToNonNullString: AddressID becomes MisID and
            // PostCode becomes Postcode. ToList builds the whole list before returning.
            return SymetroGateway.DataInterface.GetAddresses().ToXDocument()
                .Descendants("Addresses")
                .Descendants("Address")
                .Select(item => new PostalAddress
                {
                    MisID = item.ToNonNullString("AddressID"),
                    Apartment = item.ToNonNullString("Apartment"),
                    HouseName = item.ToNonNullString("HouseName"),
                    TownOrCity = item.ToNonNullString("TownOrCity"),
                    Country = item.ToNonNullString("Country"),
                    County = item.ToNonNullString("County"),
                    District = item.ToNonNullString("District"),
                    Postcode = item.ToNonNullString("PostCode"),
                    SingleLineAddress = item.ToNonNullString("SingleLineAddress"),
                    Street = item.ToNonNullString("Street")
                }).ToList();
        }
    }    
}
