/*
 * A dated balance amount for an owner, held in change-tracked attributes and bound from a row's
 * owner_id, date and balance columns.
 */
using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for Balance.
	/// </summary>
	public class Balance : ExtendedAbstractEntity
	{
		#region Constructors
		public Balance() : base()
		{
			initialiseAttributes();
		}

		/// <summary>
		/// Internal private method to set all initial attribute values to base state.
		/// </summary>
		private void initialiseAttributes()
		{
			// A new balance starts at 0 for owner -1, dated now, with change flags cleared so
			// these defaults don't count as edits. The attribute fields are initialized before any
			// constructor body runs, so they already exist here.
			balance.Value = 0;
			balanceDate.Value = DateTime.Now;
			ownerId.Value = -1;
			ClearChangeFlags();
		}

		public Balance(System.Data.DataRow dataRow) : base()
		{
			// This path skips the defaults and does not clear change flags; Balances.Populate
			// clears them after adding the rows.
			Populate(dataRow);
		}
		#endregion

		#region Populate
		public override void Populate(System.Data.DataRow dataRow)
		{
			SqlBinding.BindAttribute(dataRow, "owner_id", ownerId);
			SqlBinding.BindAttribute(dataRow, "date", balanceDate);
			SqlBinding.BindAttribute(dataRow, "balance", balance);
		}
		#endregion
		
		#region Fields

		public int OwnerId
		{
			get { return this.ownerId.Value; }
		}

		public DateTime BalanceDate
		{
			get { return this.balanceDate.Value; }
		}

		public double BalanceAmount
		{
			get { return this.balance.Value; }
			set { this.balance.Value = value; }
		}
        #endregion

		#region Observer Pattern

        public IntegerAttribute OwnerIdAttribute
        {
            get { return ownerId; }
        }

        public DateAttribute BalanceDateAttribute
        {
            get { return balanceDate; }
        }
        
        public DoubleAttribute BalanceAttribute
        {
            get { return balance; }
        }
		#endregion
		
		#region Attributes
		
        private IntegerAttribute ownerId = new IntegerAttribute(InformationDomainEnum.Unspecified);
        private DateAttribute balanceDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Unspecified);
        private DoubleAttribute balance = new  DoubleAttribute(0.0, 9999999.99, 2, InformationDomainEnum.Unspecified);
		#endregion
	}
}
