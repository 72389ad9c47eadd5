/*
 * Imports unexplained absence sessions when the ReadUnexplainedAbsences setting is true, with null
 * treated as false. Process fetches the MIS and Talvenia lists in parallel and checks for
 * cancellation. It then compares only the UnexplainedAbsenceSession items from each side using
 * AboutAMemberToActionHandler. SymetroDataToCsv exports the same filtered MIS items and reads
 * SymetroData, which Process sets.
 */
using System.Collections.Generic;
using Talvenia.MIS.Importer.DataAccess;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Importer.Areas
{
    using System;
    using System.Linq;

    using Talvenia;

    public class UnexplainedAbsences : ImportArea
    {
        public UnexplainedAbsences(IImportSession importSession, IMisDataAccess misDataAccess, ITalveniaDataAccess talveniaDataAccess, ILog log) : base(importSession, misDataAccess, talveniaDataAccess, log)
        {
            Name = "UnexplainedAbsences";
        }

        public override bool ShouldExecute
        {
            get
            {
                return ImportSession.ImportSettings.ReadUnexplainedAbsences ?? false;
            }
        }

        public override string ExecuteMessage
        {
            get { return GetExecutionMessage(ImportSession.IsOlrEnabled, ShouldExecute); }
        }

        public override IEnumerable<SyncAction> Process(ImportData importData)
        {
            GetData(
                    ImportSession.Options,
                    () => SymetroData = MisDataAccess.GetUnexplainedAbsences().Cast<TalveniaDataObject>().ToList(),
                    () => TalveniaData = TalveniaDataAccess.GetUnexplainedAbsences().ToList());

            CheckCancellation();

            var comparer = new Talvenia.MIS.EqualityComparer.AboutAMemberToActionHandler();

            // Items of any other type in either list are filtered out before the comparison.
            // ToList runs the comparison here instead of leaving it deferred for the caller.
            var unexplainedAbsences =
                comparer.Compare(
                    TalveniaData.Where(x => x is UnexplainedAbsenceSession)
                                   .ToList(),
                    SymetroData.Where(x => x is UnexplainedAbsenceSession).ToList(),
                    typeof(UnexplainedAbsenceSession)).ToList();

            return unexplainedAbsences;
        }

        public override Dictionary<Type, string> SymetroDataToCsv()
        {
            var toCsv = base.SymetroDataToCsv();
            // Only one key is added, so it cannot clash with the empty dictionary the base
            // returns.
            toCsv.Add(
                typeof(UnexplainedAbsenceSession),
                SymetroData.Where(x => x is UnexplainedAbsenceSession)
                               .ToCsv());

            return toCsv;
        }
    }
}
