/*
 * Extends a person summary with a payer reference and balance, plus the bill payer's active
 * financial relationships and balance records picked out of collections that cover all payers.
 * AssignRelationships and AssignBalances filter those shared collections by this payer's ID, and
 * Changed and UndoChanges combine the base behaviour with this class's own attributes.
 */
namespace SYMETRO.Entities
{
	using System.Data;

	/// <summary>
	/// Provides details of a Bill Payer
	/// </summary>
	public class BillPayerSummary : PersonSummary
	{
		#region Private fields

		protected DoubleAttribute balance = new DoubleAttribute(0D, 9999999.99D, 2, InformationDomainEnum.Unspecified);
		protected StringAttribute payerRef = new StringAttribute(0, 20, InformationDomainEnum.Unspecified);
		private FinancialRelationshipSummarys finacialRealtionships = new FinancialRelationshipSummarys();
		private Balances balances = new Balances();

		#endregion

		#region Properties

		public FinancialRelationshipSummarys FinancialRelationships
		{
			get { return this.finacialRealtionships; }
		}

		public Balances Balances
		{
			get { return balances; }
		}

		public DoubleAttribute BalanceAttribute
		{
			get { return balance; }
		}

		public StringAttribute PayerRefAttribute
		{
			get { return payerRef; }
		}

		public double Balance
		{
			get { return balance.Value; }
			set { balance.Value = value; }
		}

		public string PayerRef
		{
			get { return payerRef.Value; }
			set { payerRef.Value = value; }
		}
        #endregion

		#region Constructor
		public BillPayerSummary() : base()
		{
		}

		public  BillPayerSummary(System.Data.DataRow dataRow) : this()
		{
			this.Populate(dataRow);
		}
		#endregion

		#region Populate

		public  void AssignRelationships(FinancialRelationshipSummarys allFinacialRelationships)
		{
			// A new collection replaces the old one, so a reference obtained earlier from
			// FinancialRelationships keeps the previous contents; inactive relationships are left
			// out.
			this.finacialRealtionships = new FinancialRelationshipSummarys();
			foreach (FinancialRelationshipSummary summary in allFinacialRelationships)
			{
				if (summary.BillPayerId == this.ID && summary.Active)
				{
					this.finacialRealtionships.Add(summary);
				}
			}
		}

		public void AssignBalances(Balances allBalances)
		{
			this.balances = new Balances();
			// The matching Balance objects are added by reference, so they are shared with
			// allBalances rather than copied.
			foreach (Balance balance in allBalances)
			{
				if (balance.OwnerId == this.ID)
				{
					this.balances.Add(balance);
				}
			}
		}

		protected override void doPopulate(DataRow basicRow)
		{
			base.doPopulate (basicRow);
			SqlBinding.BindAttribute(basicRow, "payer_ref", this.payerRef);
			SqlBinding.BindAttribute(basicRow, "balance", this.balance);
		}
		#endregion

		#region undoChanges

		public override void UndoChanges()
		{
			base.UndoChanges();
			AbstractAttribute.UndoChanges(this);
		}
		#endregion

		#region Changed

		public override bool Changed()
		{
			// The base result is combined with this entity's own attributes to decide Changed.
			bool changed = base.Changed();
			// The |= evaluates both checks; the result is true if either part has changed.
			changed |= AbstractAttribute.Changed(this);
			return changed;
		}
		#endregion
	}
}
