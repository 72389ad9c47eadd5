/*
 * Builds the member sync actions by comparing the members chosen for import with the members
 * already on the Talvenia server, matched on MisID, and exports the chosen members to CSV. The
 * area always runs, and an exception in it is marked to fail the import.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.EqualityComparer;
using Talvenia.MIS.Importer.DataAccess;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Importer.Areas
{
    public class Members : ImportArea
    {
        public Members(IImportSession importSession, IMisDataAccess misDataAccess, ITalveniaDataAccess talveniaDataAccess, ILog log)
            : base(importSession, misDataAccess, talveniaDataAccess, log)
        {
            Name = "Members";
        }

        public override bool FailImportOnException => true;

        public override bool ShouldExecute => true;

        public override string ExecuteMessage => $"Importing {Name}";

        /// <summary>
        /// Compares the members the settings select (read by the importer before the areas run)
        /// with the server's members, matched on MisID.
        /// </summary>
        public override IEnumerable<SyncAction> Process(ImportData importData)
        {
            GetData(ImportSession.Options,
                () => SymetroData = importData.SymetroSelectedMembers.Cast<TalveniaDataObject>().ToList(),
                () => TalveniaData = TalveniaDataAccess.GetMembers());

            // Checks for cancellation after both loads and before the comparison.
            CheckCancellation();

            // Uses the plain entity handler, not the link handler that FreeSchoolMeals uses, with
            // Member as the compared type.
            return new TalveniaEntityToActionHandler().Compare(TalveniaData, SymetroData, typeof(Member));
        }

        public override Dictionary<Type, string> SymetroDataToCsv()
        {
            var csv = base.SymetroDataToCsv();
            csv.Add(typeof(Member), SymetroData.Where(x => x is Member).ToCsv());
            return csv;
        }
    }
}
