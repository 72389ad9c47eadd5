/*
 * Fetches marksheet details for the given summaries and an optional earliest date, parses them
 * with XmlToList, and maps each one to the gateway MarksheetDetail. The aliases keep the gateway
 * type apart from the entity DTO of the same name.
 */
namespace Talvenia.MIS.Queries
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Talvenia.Entities;
    using Talvenia.MIS.GetData;
    using Talvenia.MIS.SyncGateway;
    using MarksheetDetail = Talvenia.MIS.SyncGateway.MarksheetDetail;
    using MarksheetDetailsDTO = Talvenia.Entities.MarksheetDetail;

    public class GetMarksheetDetailsQuery : IDefineASIMSQuery<IList<MarksheetDetail>>
    {
        private readonly IList<MarksheetSummaryToUpdate> marksheetSummaries;
        private readonly DateTime? assessmentMarksheetsEarliestDateToRead;

        public GetMarksheetDetailsQuery(IList<MarksheetSummaryToUpdate> marksheetSummaries, DateTime? assessmentMarksheetsEarliestDateToRead)
        {
            this.marksheetSummaries = marksheetSummaries;
            this.assessmentMarksheetsEarliestDateToRead = assessmentMarksheetsEarliestDateToRead;
        }

        public IList<MarksheetDetail> Execute()
        {
            List<MarksheetDetailsDTO> details =
                XmlToList.ToMarksheetDetails(
                    SymetroGateway.DataInterface.GetMarksheetDetails(
                        marksheetSummaries.Select(s => new MarksheetSummary { Id = Convert.ToInt32(s.AssessmentMarksheetMISID) }).ToList(),
                        this.assessmentMarksheetsEarliestDateToRead));

            var asmToUpload = details.Select(s => new MarksheetDetail
            {
                MisRecordId = s.TemplateColumnId.ToString(System.Globalization.CultureInfo.InvariantCulture),
                MisPersonId = s.StudentMisId.ToString(System.Globalization.CultureInfo.InvariantCulture),
                TemplateColumnOrder = s.TemplateColumnOrder,
                MarksheetId = s.MarksheetId,
                TemplateColumnName = s.TemplateColumnName,
                EntryDate = s.EntryDate,
                ResultDate = s.ResultDate,
                AspectMark = s.AspectMark,
                AspectName = s.AspectName,
                ColumnType = s.ColumnType,
                TemplateFilter = s.TemplateFilter,
                Calculated = s.Calculated,
                AspectType = s.AspectType,
            }).ToList();

            return asmToUpload;            
        }
    }
}
