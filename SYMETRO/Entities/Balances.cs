/*
 * Collection of Balance entities loaded from a table that computes a surcharge amount by walking
 * the balances in collection order. GetInterest picks the debit or credit routine from the charge
 * entry's type code, and each routine sums interest on positive or negative balances, with the CI
 * method carrying the running interest into each later balance.
 */
using System;
using System.Data;

namespace SYMETRO.Entities 
{

	/// <summary>
	/// Represents a collection of Balances.
	/// </summary>
	public class Balances : AbstractCollectionBase
	{

		#region Constructors
		/// <summary>
		/// Constructor for Balances.
		/// </summary>
		public Balances() : base()
		{
		}

		/// <summary>
		/// Constructor for Balances.
		/// </summary>
		/// <param name="dataTable">DataTable that contains a set of Balances</param>
		public Balances(DataTable dataTable) : this()
		{
			this.Populate(dataTable);
		}
		#endregion

		#region Variables and Constants
		public override InformationDomainEnum InformationDomain
		{
			get { return InformationDomainEnum.Unspecified; }
		}

		protected override Type MemberEntityType
		{
			get { return typeof(Balance); }
		}
		#endregion

		#region Populate
		/// <summary>
		/// Populates a Balances object with a set of data.
		/// </summary>
		/// <param name="dataTable">DataTable containing the data to populate the object with.</param>
		public override void Populate(DataTable dataTable)
		{
			// Rows are appended to any balances already present; nothing is cleared first.
			foreach(DataRow dataRow in dataTable.Rows)
			{
				this.List.Add(new Balance(dataRow));
			}
			ClearChangeFlags();
		}
		#endregion

		#region Add
		/// <summary>
		/// Method to add a Balance to the collection.
		/// </summary>
		/// <param name="balance">Balance to add to collection.</param>
		/// <returns>Integer index of the collection number.</returns>
		public int Add(Balance balance)
		{
			return this.List.Add(balance);
		}
		#endregion

        #region Surcharging

        public double GetInterest(double dailyRate, FeesChargeCalculationMethod method, SurchargeEntry chargeEntry)
        {
            // Type codes are compared exactly: FEE or EXTRA charge on debit, CREDIT on credit,
            // anything else throws ArgumentException.
            if (chargeEntry.Type.CodeAttribute.Value == "FEE" || chargeEntry.Type.CodeAttribute.Value == "EXTRA")
            {
                return getInterestOnDebit(dailyRate, method);
            }
            else if (chargeEntry.Type.CodeAttribute.Value == "CREDIT")
            {
                return getInterestOnCredit(dailyRate,method);
            }
            throw new ArgumentException("Invalid Surcharge Type");
        }

        private double getInterestOnDebit(double dailyRate,FeesChargeCalculationMethod method)
        {
            double accumulatedDebitdays = 0;
            string methodCode = method.CodeAttribute.Value;
            // Any method code other than CI, SI or FR leaves the total at 0.
            if (methodCode == "CI" || methodCode == "SI" || methodCode == "FR")
            {

                foreach (Balance balance in this.List)
                {
                    double outstanding = balance.BalanceAmount;
                    // For CI each positive balance also earns interest on the interest so far;
                    // with dailyRate 1 and balances 100 then 200 the result is 1.00 + 2.01 = 3.01,
                    // while SI or FR give 3.00. Rounding happens once, at the end.
                    if (methodCode == "CI" && outstanding > 0)
                    {
                        outstanding += accumulatedDebitdays;
                    }

                    if (outstanding > 0)
                    {
                        accumulatedDebitdays += outstanding * (dailyRate/100);
                    }
                }
            }
            return System.Math.Round(accumulatedDebitdays,2);
        }

        private double getInterestOnCredit(double dailyRate, FeesChargeCalculationMethod method)
        {
            double accumulatedCreditDays = 0;
            string methodCode = method.CodeAttribute.Value;
            if (methodCode == "CI" || methodCode == "SI" || methodCode == "FR")
            {
                foreach (Balance balance in this.List)
                {
                    double outstanding = balance.BalanceAmount;
                    // Only CI adds the running negative total to a negative balance.
                    if (methodCode == "CI" && outstanding < 0)
                    {
                        outstanding += accumulatedCreditDays;
                    }
                    // Credit interest comes out negative and is rounded to 2 places after every
                    // step; a single balance of -100 at dailyRate 1 gives -1.00.
                    if (outstanding < 0)
                    {
                        accumulatedCreditDays += outstanding * (dailyRate/100);
                        accumulatedCreditDays = Math.Round(accumulatedCreditDays,2);
                    }
                }
            }
            return accumulatedCreditDays;
        }
        #endregion
    }
}
