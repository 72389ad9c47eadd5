/*
 * Holds the shared state and helpers for import areas. The session, both data-access objects and
 * the log are fixed at construction. TalveniaData and SymetroData are public lists that each area
 * fills in Process and that CSV export reads afterwards. GetData runs an area's fetches in
 * parallel under the session's ParallelOptions, and CheckCancellation lets long reads stop between
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Talvenia.MIS.Importer.DataAccess;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Importer.Areas
{
    /// <summary>
    /// Base for one import area: it decides whether to run, fetches both data sets, and produces
    /// sync actions plus optional CSV exports. Subclasses fill SymetroData and TalveniaData during
    /// Process.
    /// </summary>
    public abstract class ImportArea
    {
        public string Name { get; protected set; }
        public bool PersistData { get; protected set; }
        public virtual bool FailImportOnException { get { return false; } }
        public List<TalveniaDataObject> TalveniaData { get; set; }
        public List<TalveniaDataObject> SymetroData { get; set; }

        protected IImportSession ImportSession { get; private set; }

        protected IMisDataAccess MisDataAccess { get; private set; }

        protected ITalveniaDataAccess TalveniaDataAccess { get; private set; }

        protected ILog Log { get; private set; }

        public abstract bool ShouldExecute { get; }
        public abstract string ExecuteMessage { get; }
        public abstract IEnumerable<SyncAction> Process(ImportData importData);

        protected ImportArea(IImportSession importSession, IMisDataAccess misDataAccess, ITalveniaDataAccess talveniaDataAccess, ILog log)
        {
            ImportSession = importSession;
            MisDataAccess = misDataAccess;
            TalveniaDataAccess = talveniaDataAccess;
            Log = log;
        }

        /// <summary>
        /// Checks OLR first, then the area setting, treating null as excluded. For example,
        /// olrEnabled true with areaCriteria null gives the "settings exclude" message.
        /// </summary>
        public string GetExecutionMessage(bool olrEnabled, bool? areaCriteria)
        {
            if (!olrEnabled)
            {
                return string.Format("OLR not enabled, not importing {0}", Name);
            }
            if (!(areaCriteria ?? false))
            {
                return string.Format("OLR enabled, settings exclude {0}", Name);
            }
            return string.Format("Importing {0}", Name);
        }
        protected void GetData(ParallelOptions options, params Action[] actions)
        {
            // Each action is checked for cancellation just before it runs. The call returns only
            // after every action has finished, so callers can use the filled lists straight away.
            // Actions may run concurrently, so each should assign a different property.
            Parallel.ForEach(actions, options, query =>
                                               {
                                                   CheckCancellation();
                                                   query();
                                               });
        }

        protected void CheckCancellation()
        {
            var cancellationToken = ImportSession.Options.CancellationToken;
            if (cancellationToken.IsCancellationRequested)
            {
                ImportSession.Options.CancellationToken.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// The base version returns an empty dictionary, and overrides add one entry per exported
        /// type, keyed by that type.
        /// </summary>
        public virtual Dictionary<Type, string> SymetroDataToCsv()
        {
            return new Dictionary<Type, string>();
        }
    }
}
