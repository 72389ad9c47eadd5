/*
 * Imports the single academic year by reading it from the MIS and then from Talvenia, with a
 * cancellation check before each read. Both lists go to AcademicYearToActionHandler, which turns
 * them into sync actions. ShouldExecute is always true, so this area runs in every import.
 * SymetroDataToCsv exports the MIS side and reads SymetroData, so it expects Process to have
 * filled that list first.
 */
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.Importer.DataAccess;
using Talvenia.MIS.SyncGateway;
using Talvenia.MIS.EqualityComparer;

namespace Talvenia.MIS.Importer.Areas
{
    using System;

    using Talvenia;

    public class AcademicYears : ImportArea
    {
        public AcademicYears(IImportSession importSession, IMisDataAccess misDataAccess, ITalveniaDataAccess talveniaDataAccess, ILog log) : base(importSession, misDataAccess, talveniaDataAccess, log)
        {
            Name = "AcademicYear";
        }

        public override bool ShouldExecute
        {
            get
            {
                return true;
            }
        }

        public override string ExecuteMessage
        {
            get { return string.Format("Importing {0}", Name); }
        }

        public override IEnumerable<SyncAction> Process(ImportData importData)
        {
            // Fresh lists are made on each run, so a repeated call never carries items over from
            // the previous read.
            SymetroData = new List<TalveniaDataObject>();
            TalveniaData = new List<TalveniaDataObject>();

            CheckCancellation();

            var mis = MisDataAccess.GetAcademicYear();
            // A null result leaves the list empty instead of adding null, so the comparer sees
            // zero or one item per side.
            if (mis != null)
            {
                SymetroData.Add(mis);
            }

            CheckCancellation();

            var talvenia = TalveniaDataAccess.GetAcademicYear();
            if (talvenia != null)
            {
                TalveniaData.Add(talvenia);
            }

            var comparer = new AcademicYearToActionHandler();

            var actions =
                comparer.Compare(TalveniaData, SymetroData, typeof(AcademicYears));
            return actions;
        }

        public override Dictionary<Type, string> SymetroDataToCsv()
        {
            var toCsv = base.SymetroDataToCsv();
            toCsv.Add(typeof(AcademicYear), SymetroData.Where(x => x is AcademicYear).ToCsv());

            return toCsv;
        }
    }
}
