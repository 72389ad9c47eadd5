/*
 * Syncs dinner money records between Talvenia and SYMETRO. Process reads three Talvenia-side lists
 * and, in one batched call, four SYMETRO-side lists. It compares each matching pair by entity
 * type, giving sync actions, and treats balances as SYMETRO-only. WriteToSYMETRO then walks those
 * actions and writes updated online payments into SYMETRO. For each new write it adds an insert
 * action for the transaction list and raises the matching balance entities in place. It must run
 * after all compare results are collected, because it searches the same list for balance actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.EqualityComparer;
using Talvenia.MIS.Importer.DataAccess;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Importer.Areas
{
    /// <summary>
    /// Compares dinner money records from both sides, turns them into sync actions and writes
    /// online payments back into SYMETRO.
    /// </summary>
    public class DinnerMoney : ImportArea
    {
        /// <summary>
        /// Same session passed to the base constructor; read here for the batch size and sync
        /// period settings.
        /// </summary>
        private readonly IImportSession importSession;

        public DinnerMoney(IImportSession importSession, IMisDataAccess misDataAccess, ITalveniaDataAccess talveniaDataAccess, ILog log) : base(importSession, misDataAccess, talveniaDataAccess, log)
        {
            this.importSession = importSession;
            // Used in ExecuteMessage, so the log reads "Importing DinnerMoney".
            Name = "DinnerMoney";
        }

        public override bool ShouldExecute
        {
            // When this setting is false, ExecuteMessage reports the sync as disabled.
            get { return ImportSession.ImportSettings.DinnerMoneySyncEnabled; }
        }

        public override string ExecuteMessage
        {
            // Only the format string changes with the flag; the area name is filled in either way.
            get { return string.Format(ShouldExecute ? "Importing {0}" : "Dinner money sync disabled, not importing {0}", Name); }
        }

        public override IEnumerable<SyncAction> Process(ImportData importData)
        {
            try
            {
                //Get SC Dinner Money Payments received thgrough SC Web Messenger
                var scDinnerMoneyPayments = TalveniaDataAccess.GetDinnerMoneyPaymentsReceived();

                //Get SC Meal Purchase Register History
                var scMealPurchaseRegisterHistory = TalveniaDataAccess.GetMealPurchaseRegisterHistory();

                //Get SC Payments in the Dinner Money Transactions List
                var scPaymentsInTheDinnerMoneyTransactions = TalveniaDataAccess.GetAccountPaymentsInTheDinnerMoneyTransactionsList();

                //Concat SC Data
                TalveniaData = scDinnerMoneyPayments.Union(scMealPurchaseRegisterHistory).Union(scPaymentsInTheDinnerMoneyTransactions).ToList();
                Log.ScExtendedLogInfo(string.Format("TalveniaData Count: {0}", TalveniaData.Count.ToString()));

                //Get symetro dinner money data in batches
                int batchSize = importSession.ImportSettings.DinnerMoneyStatementBatchSize <= 0 ? 1000 : importSession.ImportSettings.DinnerMoneyStatementBatchSize;
                // The batch size falls back to 1000 when the setting is zero or negative; a
                // setting of 250 is used as is.
                Log.ScExtendedLogInfo(string.Format("Batch Size: {0}", batchSize));
                // Loads all four SYMETRO lists for the selected members over the configured sync
                // period, passing the batch size to the data access layer.
                DinnerMoneyData dinnerMoneyData = MisDataAccess.GetDinnerMoneyData(importData.SymetroSelectedMembers, importSession.ImportSettings.DinnerMoneySyncPeriod.Value, batchSize);

                //Symetro payments
                var symetroDinnerMoneyPayments = dinnerMoneyData.SymetroDinnerMoneyScAccountPayments.Cast<TalveniaDataObject>().ToList();
                Log.ScExtendedLogInfo(string.Format("symetroDinnerMoneyPayments Count: {0}", symetroDinnerMoneyPayments.Count.ToString()));

                //Symetro Meal Purchase Register History
                var symetroMealPurchaseRegisterHistory = dinnerMoneyData.SymetroDinnerMoneyMealPurchaseHistory.Cast<TalveniaDataObject>().ToList();
                Log.ScExtendedLogInfo(string.Format("symetroMealPurchaseRegisterHistory Count: {0}", symetroMealPurchaseRegisterHistory.Count.ToString()));

                //Symetro get Payments in the Dinner Money Transactions List
                var symetroPaymentsInTheDinnerMoneyTransactions = dinnerMoneyData.SymetroDinnerMoneySymetroTransactions.Cast<TalveniaDataObject>().ToList();
                Log.ScExtendedLogInfo(string.Format("symetroPaymentsInTheDinnerMoneyTransactions Count: {0}", symetroPaymentsInTheDinnerMoneyTransactions.Count.ToString()));

                //Symetro get Latest Balances
                var symetroLatestBalances = dinnerMoneyData.SymetroDinnerMoneyLatestBalances.Cast<TalveniaDataObject>().ToList();
                Log.ScExtendedLogInfo(string.Format("symetroLatestBalances Count: {0}", symetroLatestBalances.Count.ToString()));

                //Concat Symetro data
                SymetroData = symetroDinnerMoneyPayments.Union(symetroMealPurchaseRegisterHistory).Union(symetroPaymentsInTheDinnerMoneyTransactions).Union(symetroLatestBalances).ToList();
                // As with TalveniaData, Union removes equal entries, so this can be fewer than the
                // four counts added together.
                Log.ScExtendedLogInfo(string.Format("SymetroData Count: {0}", SymetroData.Count.ToString()));


                //Compare Dinner Money Payments
                var entityCompareEngine = new DinnerMoneyEntityToActionHandler();
                entityCompareEngine.Log = Log;
                // Each compare gets the Talvenia and SYMETRO lists of one kind plus the entity
                // type, so the three Talvenia-backed kinds are matched separately rather than from
                // the combined lists.
                var syncDinnerMoneyPayments = entityCompareEngine.Compare(scDinnerMoneyPayments, symetroDinnerMoneyPayments, typeof(PaymentsReceivedThroughTalvenia));
                Log.ScExtendedLogInfo(string.Format("syncDinnerMoneyPayments Count: {0}", syncDinnerMoneyPayments.Count.ToString()));

                //Compare Meal Purchase Register History
                var syncMealPurchaseRegisterHistory = entityCompareEngine.Compare(scMealPurchaseRegisterHistory, symetroMealPurchaseRegisterHistory, typeof(MealPurchaseRegisterHistory));
                Log.ScExtendedLogInfo(string.Format("syncMealPurchaseRegisterHistory Count: {0}", syncMealPurchaseRegisterHistory.Count.ToString()));



                //Compare Payments in the Dinner Money Transactions List
                var syncPaymentsInTheDinnerMoneyTransactions = entityCompareEngine.Compare(scPaymentsInTheDinnerMoneyTransactions, symetroPaymentsInTheDinnerMoneyTransactions, typeof(AccountPaymentsInTheDinnerMoneyTransactionsList));
                Log.ScExtendedLogInfo(string.Format("syncPaymentsInTheDinnerMoneyTransactions Count: {0}", syncPaymentsInTheDinnerMoneyTransactions.Count.ToString()));
        
                // Balances are read only from SYMETRO, so they are compared against an empty list.
                var syncLatestBalances = entityCompareEngine.Compare(new List<TalveniaDataObject>(), symetroLatestBalances, typeof(LatestBalances));
                Log.ScExtendedLogInfo(string.Format("syncLatestBalances Count: {0}", syncLatestBalances.Count.ToString()));

                //Write to symetro
                List<SyncAction> syncActions = new List<SyncAction>();
                syncActions.AddRange(syncDinnerMoneyPayments);
                syncActions.AddRange(syncMealPurchaseRegisterHistory);
                syncActions.AddRange(syncPaymentsInTheDinnerMoneyTransactions);
                syncActions.AddRange(syncLatestBalances);
                // Runs after all four compare results are in the list, because WriteToSYMETRO both
                // reads the payment update actions and changes balance entities held by actions
                // already in syncActions.
                var newSyncActions = WriteToSYMETRO(syncActions);
                // New transaction-list inserts go after the compare actions, so they come last in
                // the returned list.
                syncActions.AddRange(newSyncActions);

                return syncActions;
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged here; `throw;` then rethrows the same exception
                // with its stack intact.
                Log.ScLogError(ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns only the new insert actions; the balance changes are made on the existing action
        /// entities, not returned separately.
        /// </summary>
        private List<SyncAction> WriteToSYMETRO(List<SyncAction> syncActions)
        {
            List<SyncAction> newActions = new List<SyncAction>();

            // Only update actions whose entity is exactly PaymentsReceivedThroughTalvenia are
            // written; subclasses and inserts are not matched by this type test.
            var successfulToSymetro = syncActions.Where(s => s.Entity.GetType() == typeof(PaymentsReceivedThroughTalvenia) && s.Type == SyncActionType.Update);

            foreach (SyncAction newAction in successfulToSymetro)
            {
                PaymentsReceivedThroughTalvenia dinnerMoney = newAction.Entity as PaymentsReceivedThroughTalvenia;

                bool exists = false;

                try
                {
                    // A payment already marked WriteSuccess is not written again and sets exists,
                    // so it adds no insert and no balance change.
                    if (!dinnerMoney.WriteSuccess)
                    {
                        dinnerMoney.WriteSuccess = MisDataAccess.WriteDinnerMoney(dinnerMoney);
                    }
                    else
                    {
                        exists = true;
                    }
                }
                catch (Exception ex)
                {
                    // A failed write is logged and the loop moves on; WriteSuccess stays false, so
                    // the check below skips this payment.
                    Log.ScLogError("Talvenia has experienced a problem writing a payment received through Talvenia web messenger to SYMETRO.", ex);
                }

                // Only a payment written during this call gets the follow-up insert and balance
                // change.
                if (dinnerMoney.WriteSuccess && !exists)
                {
                    //Account Payment In The Dinner Money Transactions List
                    AccountPaymentsInTheDinnerMoneyTransactionsList correspondingAccountPayment = new AccountPaymentsInTheDinnerMoneyTransactionsList()
                    {
                        Reference = dinnerMoney.Reference,
                        MisID = dinnerMoney.MisID,
                        Balance = 0,
                        TransactionAmount = dinnerMoney.TransactionAmount,
                        TransactionDate = dinnerMoney.TransactionDate,
                        TransactionDescription = "External Payment"
                    };

                    // Returned as an insert so the written payment also appears in the dinner
                    // money transaction list.
                    SyncAction correspondingAccountPaymentSyncAction = new SyncAction()
                    {
                        Entity = correspondingAccountPayment,
                        Type = SyncActionType.Insert
                    };

                    newActions.Add(correspondingAccountPaymentSyncAction);

                    //Update by ref and amount to latest balances
                    var updatesToLatestBalances = syncActions.Where(b => b.Entity.GetType() == typeof(LatestBalances));

                    foreach (SyncAction updateToLatestBalances in updatesToLatestBalances)
                    {
                        LatestBalances latestBalances = updateToLatestBalances.Entity as LatestBalances;

                        if (latestBalances.MisID.Equals(dinnerMoney.MisID))
                        {
                            // The balance entity is changed in place; a balance of 10.00 and a
                            // payment of 5.00 give 15.00. Two written payments for the same MisID
                            // both add to it.
                            latestBalances.Balance = latestBalances.Balance + dinnerMoney.TransactionAmount;
                        }
                    }
                }

            }

            // Counts only the inserts made here, one per payment written during this call.
            Log.ScExtendedLogInfo(string.Format("New Sync Actions Count: {0}", newActions.Count.ToString()));
            return newActions;
        }
    }
}
