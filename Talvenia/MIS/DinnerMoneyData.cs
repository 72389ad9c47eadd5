/*
 * Groups the four Symetro dinner money lists (account payments, meal purchase history,
 * transactions and latest balances) so they can be carried and emptied as one set.
 */
using System.Collections.Generic;

namespace Talvenia.MIS
{
    public class DinnerMoneyData
    {
        public List<SyncGateway.PaymentsReceivedThroughTalvenia> SymetroDinnerMoneyScAccountPayments { get; set; }
        public List<SyncGateway.MealPurchaseRegisterHistory> SymetroDinnerMoneyMealPurchaseHistory  { get; set; }
        public List<SyncGateway.AccountPaymentsInTheDinnerMoneyTransactionsList> SymetroDinnerMoneySymetroTransactions  { get; set; }
        public List<SyncGateway.LatestBalances> SymetroDinnerMoneyLatestBalances { get; set; }
        /// <summary>
        /// Empties each list in place, so all four must already be assigned; a null list throws
        /// NullReferenceException.
        /// </summary>
        public void Clear()
        {
            SymetroDinnerMoneyScAccountPayments.Clear();
            SymetroDinnerMoneyMealPurchaseHistory.Clear();
            SymetroDinnerMoneySymetroTransactions.Clear();
            SymetroDinnerMoneyLatestBalances.Clear();
        }
    }
}
