/*
 * Refreshes marksheet summaries in Talvenia, then reads assessment marksheets from the MIS and
 * from Talvenia in parallel and compares them into sync actions. The area runs only when OLR is
 * enabled and ImportUpdateMarksheets is true. The marksheet list fetched first both drives the
 * summary update and limits what the MIS read returns.
 */
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.Importer.DataAccess;
using Talvenia.MIS.SyncGateway;
using Talvenia.MIS.EqualityComparer;

namespace Talvenia.MIS.Importer.Areas
{
    public class Assessments : ImportArea
    {
        public Assessments(IImportSession importSession, IMisDataAccess misDataAccess, ITalveniaDataAccess talveniaDataAccess, ILog log) : base(importSession, misDataAccess, talveniaDataAccess, log)
        {
            Name = "Assessments";
        }

        public override bool ShouldExecute
        {
            get
            {
                return
                    (ImportSession.IsOlrEnabled &&
                     (ImportSession.ImportSettings.ImportUpdateMarksheets ?? false));
            }
        }

        public override string ExecuteMessage
        {
            get { return GetExecutionMessage(ImportSession.IsOlrEnabled, ShouldExecute); }
        }

        public override IEnumerable<SyncAction> Process(ImportData importData)
        {
            var marksheets = TalveniaDataAccess.GetMarksheetsToUpdate();

            // Summaries are updated only when at least one marksheet needs it; an empty list skips
            // the call.
            if (marksheets.Any())
            {
                TalveniaDataAccess.UpdateMarksheetSummaries(ImportSession.ImportSettings.ImportUpdateMarksheets ?? false, marksheets);
            }

            // The negation applies to the nullable setting before ?? is evaluated. Null or false
            // both yield true and return no actions; only true carries on to the comparison.
            if (!ImportSession.ImportSettings.ImportUpdateMarksheets ?? true)
            {
                return new List<SyncAction>();
            }

            GetData(
                    ImportSession.Options,
                    () => SymetroData = MisDataAccess.GetAssessmentMarksheets(marksheets, ImportSession.ImportSettings.AssessmentMarksheetsEarliestDateToRead).Cast<TalveniaDataObject>().ToList(),
                    () => TalveniaData = TalveniaDataAccess.GetAssessmentMarksheets());

            var comparer = new AboutAMemberToActionHandler();

            return comparer.Compare(TalveniaData, SymetroData, typeof(MarksheetDetail));
        }
    }
}
