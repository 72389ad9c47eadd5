/*
 * Builds the sync actions for free school meal memberships by loading the MIS memberships of the
 * selected members and the Talvenia server's memberships, then comparing the two sets. The area
 * runs when any of the dinner, cashless or FSM import settings is on. The loaded MIS data also
 * feeds the CSV export, so Process must run before SymetroDataToCsv.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.EqualityComparer;
using Talvenia.MIS.Importer.DataAccess;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Importer.Areas
{
    public class FreeSchoolMeals : ImportArea
    {
        private readonly IImportSession importSession;

        public FreeSchoolMeals(IImportSession importSession, IMisDataAccess misDataAccess, ITalveniaDataAccess talveniaDataAccess, ILog log)
            : base(importSession, misDataAccess, talveniaDataAccess, log)
        {
            this.importSession = importSession;
            Name = "FreeSchoolMeals";
        }

        public override bool ShouldExecute => importSession.ImportSettings.DinnersV1Enabled ||
                                      importSession.ImportSettings.DinnerMoneySyncEnabled ||
                                      importSession.ImportSettings.HasCashlessRetailer ||
                                      importSession.ImportSettings.ImportFSM;

        public override string ExecuteMessage => ShouldExecute
            ? $"Importing {Name}"
            : $"Dinners V1 is not enabled, not importing {Name}";

        public override IEnumerable<SyncAction> Process(ImportData importData)
        {
            try
            {
                // Both loads are handed over together with the session's parallel options, which
                // carry the thread limit and the cancellation token.
                GetData(ImportSession.Options, new Action[]
                {
                    () =>
                    {
                        // Keeps a membership only when its MisPersonId matches the MisID of a
                        // selected member, scanning the member list once for each membership.
                        SymetroData = MisDataAccess.GetFreeSchoolMealMemberships()
                                                .Where(fsm => importData.SymetroSelectedMembers.Any(mem => mem.MisID == fsm.MisPersonId))
                                                .Cast<TalveniaDataObject>().ToList();
                    },
                    () =>
                    {
                        TalveniaData = TalveniaDataAccess.GetFreeSchoolMealMemberships().ToList();
                    }
                });

                var entityComparer = new TalveniaEntityLinkToActionHandler();
                var syncActions = entityComparer.Compare(TalveniaData, SymetroData, typeof(FreeSchoolMealMembership));
                return syncActions;
            }
            catch (Exception e)
            {
                // Only the stack trace is logged before the exception is rethrown to the caller.
                Log.ScLogError(e.StackTrace);
                throw;
            }
        }

        public override Dictionary<Type, string> SymetroDataToCsv()
        {
            var csv = base.SymetroDataToCsv();
            csv.Add(typeof(FreeSchoolMealMembership), SymetroData.Where(x => x is FreeSchoolMealMembership).ToCsv());
            return csv;
        }
    }
}
