/*
 * Reads the person mapping XML from the SYMETRO data interface and returns a dictionary from each
 * Person element's ExternalID GUID to its PersonID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Talvenia;

namespace Talvenia.MIS.Queries
{
    public class GetExternalIDToPersonIDMappingQuery : IDefineASIMSQuery<IDictionary<Guid, long>>
    {
        public IDictionary<Guid, long> Execute()
        {
            var externalIdToPersonIdMapping = SymetroGateway.DataInterface.GetExternalIDToPersonIDMapping();
            var document = externalIdToPersonIdMapping.ToXDocument();
            // A malformed value, a missing element or a repeated ExternalID makes parsing or
            // ToDictionary throw, so one bad Person fails the whole query.
            return document.Descendants("Person")
                     .Select(x => new
                     {
                         ExternalID = Guid.Parse(x.Element("ExternalID").Value),
                         PersonID = long.Parse(x.Element("PersonID").Value),
                     })
                     .ToDictionary(d => d.ExternalID, d => d.PersonID);
        }
    }
}
