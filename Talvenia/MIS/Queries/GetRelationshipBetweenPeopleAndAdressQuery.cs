/*
 * Reads every person-address link from the MIS and keeps only those current today. Each kept link
 * becomes a PostalAddressPersonDetail holding the person ID, address ID, address type and notes.
 * Filtering and mapping run in one LINQ chain over the parsed XML. ToList materialises it, so all
 * the date checks happen within Execute.
 */
using Talvenia.MIS.ExtensionMethods;
using Talvenia.MIS.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Queries
{
    public class GetRelationshipBetweenPeopleAndAdressQuery : IDefineASIMSQuery<List<PostalAddressPersonDetail>>
    {
        public List<PostalAddressPersonDetail> Execute()
        {
            // A link is kept when its EndDate is null, empty, or on or after today, and its
            // StartDate is null, empty, or on or before today. Both bounds are inclusive, so a
            // link ending today is still returned. For example, a link with no StartDate and an
            // EndDate before today is dropped. Non-empty dates go through DateTime.Parse, which
            // throws FormatException on a value it cannot read and ends the whole query.
            return SymetroGateway.DataInterface.GetRelationshipBetweenPeopleAndAddresses().ToXDocument().Descendants("PersonAddresses").Descendants("PersonAddress").Where(s => (string.IsNullOrEmpty(s.ToNonNullString("EndDate")) || DateTime.Parse(s.ToNonNullString("EndDate")) >= DateTime.Today) && (string.IsNullOrEmpty(s.ToNonNullString("StartDate")) || DateTime.Parse(s.ToNonNullString("StartDate")) <= DateTime.Today)).Select(item => new PostalAddressPersonDetail
                                                                                                                                                                                                                                                                                      {
                                                                                                                                                                                                                                                                                          MisPersonId = item.ToNonNullString("PersonID"),
                                                                                                                                                                                                                                                                                          MisRecordId = item.ToNonNullString("AddressID"),
                                                                                                                                                                                                                                                                                          AddressType = item.ToNonNullString("AddressType"),
                                                                                                                                                                                                                                                                                          Notes = item.ToNonNullString("Notes")
                                                                                                                                                                                                                                                                                      }).ToList();
        }
    }
}
