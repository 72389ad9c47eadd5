/*
 * Import area that syncs behaviour incidents: when the basic behaviour setting is on, Process
 * loads incidents from the MIS and from Talvenia and hands both lists to
 * AboutAMemberToActionHandler for the sync actions. SymetroDataToCsv adds the loaded MIS incidents
 * to the base CSV export, so it relies on Process having filled SymetroData first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.EqualityComparer;
using Talvenia.MIS.Importer.DataAccess;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Importer.Areas
{
    public class Behaviours : ImportArea
    {
        public Behaviours(IImportSession importSession, IMisDataAccess misDataAccess, ITalveniaDataAccess talveniaDataAccess, ILog log) : base(importSession, misDataAccess, talveniaDataAccess, log)
        {
            Name = "Behaviours";
        }

        public override bool ShouldExecute
        {
            // An unset setting counts as off.
            get { return ImportSession.ImportSettings.ReadBehaviourBasic ?? false; }
        }

        public override string ExecuteMessage
        {
            get { return GetExecutionMessage(ImportSession.IsOlrEnabled, ShouldExecute); }
        }

        public override IEnumerable<SyncAction> Process(ImportData importData)
        {
            List<BehaviourTypeToSync> behaviourTypes = null;

            // Only an explicit false narrows the MIS query to Talvenia's chosen behaviour types;
            // when the setting is null or true, behaviourTypes stays null.
            if (ImportSession.ImportSettings.ImportAllBehaviourTypes != null && !ImportSession.ImportSettings.ImportAllBehaviourTypes.Value)
                behaviourTypes = TalveniaDataAccess.GetBehaviourTypesToSync();

            GetData(ImportSession.Options,
             () => SymetroData = MisDataAccess.GetBehaviours(behaviourTypes, ImportSession.ImportSettings.BehaviourEarliestDateToSync).Cast<TalveniaDataObject>().ToList(),
             () => TalveniaData = TalveniaDataAccess.GetBehaviours());

            // Checked after both loads have been requested and before the comparison.
            CheckCancellation();

            var handler = new AboutAMemberToActionHandler();
            var syncActions = handler.Compare(TalveniaData, SymetroData, typeof(BehaviourIncident));

            return syncActions;
        }

        public override Dictionary<Type, string> SymetroDataToCsv()
        {
            Dictionary<Type, string> dict = base.SymetroDataToCsv();

            // Dictionary.Add throws if the base dictionary already holds a BehaviourIncident key.
            dict.Add(typeof(BehaviourIncident), SymetroData.Where(x => x is BehaviourIncident).ToCsv());

            return dict;
        }
    }
}
