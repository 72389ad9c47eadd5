/*
 * Imports MIS groups and their memberships into Talvenia by loading both sides, keeping the
 * combined rows and turning differences into sync actions. Process fills SymetroData and
 * TalveniaData, and SymetroDataToCsv later splits SymetroData back by type, so the CSV reflects
 * what Process last stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.SyncGateway;
using Talvenia.MIS.EqualityComparer;
using Talvenia.MIS.Importer.DataAccess;

namespace Talvenia.MIS.Importer.Areas
{
    public class Groups : ImportArea
    {
        public Groups(IImportSession importSession, IMisDataAccess misDataAccess, ITalveniaDataAccess talveniaDataAccess, ILog log)
            : base(importSession, misDataAccess, talveniaDataAccess, log)
        {
            this.Name = "Groups";
        }

        public override bool FailImportOnException
        {
            get { return true; }
        }

        public override bool ShouldExecute
        {
            get { return true; }
        }

        public override string ExecuteMessage
        {
            get { return string.Format("Importing {0}", Name); }
        }

        /// <summary>
        /// Groups are matched on MisID and memberships on both their ids; the MIS side is read with
        /// the ImportOnlyActiveGroups setting.
        /// </summary>
        public override IEnumerable<SyncAction> Process(ImportData importData)
        {
            // One flag filters both MIS reads, so the memberships are read under the same
            // active-only rule as the groups.
            var onlyActive = ImportSession.ImportSettings.ImportOnlyActiveGroups;
            List<TalveniaDataObject> misGroups = null, misMemberships = null, groups = null, memberships = null;

            GetData(ImportSession.Options,
                () => misGroups = MisDataAccess.GetGroups(onlyActive).Cast<TalveniaDataObject>().ToList(),
                () => misMemberships = MisDataAccess.GetGroupMembershipsByBatch(onlyActive).Cast<TalveniaDataObject>().ToList(),
                () => groups = TalveniaDataAccess.GetGroups(),
                () => memberships = TalveniaDataAccess.GetGroupMemberships());

            // Checked only after all four loads, so a cancellation stops the import before any
            // comparison is made.
            CheckCancellation();

            SymetroData = misGroups.Concat(misMemberships).ToList();
            TalveniaData = groups.Concat(memberships).ToList();

            var actions = new List<SyncAction>();
            // Group actions are added before membership actions, so the returned list keeps that
            // order.
            actions.AddRange(new TalveniaEntityToActionHandler().Compare(groups, misGroups, typeof(Group)));
            actions.AddRange(new TalveniaEntityLinkToActionHandler().Compare(memberships, misMemberships, typeof(GroupMembership)));
            return actions;
        }

        public override Dictionary<Type, string> SymetroDataToCsv()
        {
            var csvData = base.SymetroDataToCsv();
            // Dictionary.Add throws if the base result already holds this type as a key.
            csvData.Add(typeof(Group), this.SymetroData.Where(x => x is Group).ToCsv());
            csvData.Add(typeof(GroupMembership), this.SymetroData.Where(x => x is GroupMembership).ToCsv());
            return csvData;
        }
    }
}
