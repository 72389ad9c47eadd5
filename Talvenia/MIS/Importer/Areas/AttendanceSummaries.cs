/*
 * Builds sync actions for attendance summaries by loading them from the MIS and from Talvenia and
 * passing both lists to an entity comparer. Process fills the shared SymetroData and TalveniaData
 * lists through GetData, and SymetroDataToCsv later reads SymetroData. When contact deletion is
 * configured, the MIS side is left empty instead of being read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.ExtensionMethods;
using Talvenia.MIS.SyncGateway;
using Talvenia.MIS.Importer.DataAccess;

namespace Talvenia.MIS.Importer.Areas
{
    public class AttendanceSummaries : ImportArea
    {
        public AttendanceSummaries(
            IImportSession importSession,
            IMisDataAccess misDataAccess,
            ITalveniaDataAccess talveniaDataAccess,
            ILog log)
            : base(importSession, misDataAccess, talveniaDataAccess, log)
        {
            Name = "AttendanceSummaries";
        }

        public override bool ShouldExecute
        {
            get
            {
                // A null ReadUnexplainedAbsences counts as false, so the area runs only when that
                // flag is true or contact deletion is on.
                return (ImportSession.ImportSettings.ReadUnexplainedAbsences.GetValueOrDefault() || ImportSession.ImportSettings.DeleteContacts());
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
                () =>
                {
                    // With contact deletion on, the MIS is not queried, so the comparer sees no
                    // MIS summaries.
                    SymetroData = ImportSession.ImportSettings.DeleteContacts()
                                   ? new List<TalveniaDataObject>()
                                   : MisDataAccess.GetAttendanceSummaries()
                                                  .Cast<TalveniaDataObject>()
                                                  .ToList();
                },
                () =>
                {
                    TalveniaData = TalveniaDataAccess.GetAttendanceSummaries()
                        .ToList<TalveniaDataObject>();
                }
                );
            // Runs after both loads and before the comparison, so a cancelled import stops before
            // any actions are built.
            CheckCancellation();
            var entityHandler = new EqualityComparer.TalveniaEntityToActionHandler();
            var actions =
                entityHandler.Compare(
                    TalveniaData.Where(x => x is Talvenia.MIS.SyncGateway.AttendanceSummary).ToList(),
                    SymetroData.Where(x => x is Talvenia.MIS.SyncGateway.AttendanceSummary).ToList(),
                    typeof (AttendanceSummary));
            return actions;
        }

        public override Dictionary<Type, string> SymetroDataToCsv()
        {
            var dictionary = base.SymetroDataToCsv();
            // Adds one entry, keyed by the summary type, to the base dictionary, holding only the
            // MIS objects of that type.
            dictionary.Add(typeof(AttendanceSummary), SymetroData.Where(x => x is AttendanceSummary).ToCsv());
            return dictionary;
        }
    }
}
