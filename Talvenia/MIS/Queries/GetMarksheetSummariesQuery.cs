/*
 * Fetches marksheet summaries, parses them with XmlToList, and maps each one to a
 * MarksheetSummaryToUpdate holding its ID as an invariant-culture string and its description.
 */
namespace Talvenia.MIS.Queries
{
    using System.Collections.Generic;
    using System.Linq;
    using Talvenia.Entities;
    using Talvenia.MIS.GetData;
    using Talvenia.MIS.SyncGateway;

    public class GetMarksheetSummariesQuery : IDefineASIMSQuery<IList<MarksheetSummaryToUpdate>>
    {
        public IList<MarksheetSummaryToUpdate> Execute()
        { 
            List<MarksheetSummary> marksheetSummaries =
                XmlToList.ToMarksheetSummaries(SymetroGateway.DataInterface.GetMarksheetSummaries());

            List<MarksheetSummaryToUpdate> msToUpload = marksheetSummaries.Select(s => new MarksheetSummaryToUpdate
            {
                AssessmentMarksheetMISID = s.Id.ToString(System.Globalization.CultureInfo.InvariantCulture),
                MarksheetDescription = s.Description
            }).ToList();

            return msToUpload;            
        }
    }
}
