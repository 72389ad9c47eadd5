/*
 * List of BillPayerSummary entries, one per table row, with methods that hand shared relationship
 * and balance collections to each payer for filtering.
 */
namespace SYMETRO.Entities
{
	using System.Collections;
	using System.Data;

	/// <summary>
	/// A List of Bill Payer Summaries
	/// </summary>
	public class BillPayerSummarys : ListAttribute
	{
		#region Constructor

		public BillPayerSummarys(): base(InformationDomainEnum.Unspecified)
		{
		}
		#endregion

		#region Populate

		public  void Populate(System.Data.DataTable table)
		{
			// Existing payers are dropped before loading, so each Populate replaces the list.
			Value.Clear();
			foreach(DataRow row in table.Rows)
			{
				this.Add(new BillPayerSummary(row));
			}
		}
		#endregion
		#region Getters

		/// <summary>
		/// Linear scan by PersonID returning the first match, or null if none.
		/// </summary>
		private BillPayerSummary getById(int id)
		{
			foreach (BillPayerSummary billpayer in Value)
			{
				if (id == billpayer.PersonID)
				{
					return billpayer;
				}
			}
			return null;
		}

		/// <summary>
		/// Each payer rebuilds its own relationship list from the full set, so the whole set is
		/// scanned once per payer.
		/// </summary>
		public  void AssignRelationships(FinancialRelationshipSummarys allRelationships)
		{
			foreach (BillPayerSummary billPayer in Value)
			{
				billPayer.AssignRelationships(allRelationships);
			}
		}

		public void AssignBalances(Balances allBalances)
		{
			foreach (BillPayerSummary billPayer in Value)
			{
				billPayer.AssignBalances(allBalances);
			}
		}
		#endregion
		#region Setters 

		public  void Add(BillPayerSummary aPayer)
		{
			Value.Add(aPayer);
		}

		public void Remove(BillPayerSummary aPayer)
		{
			Value.Remove(aPayer);
		}
		#endregion

		protected override System.Collections.IList createEmptyList()
		{
			return new ArrayList();
		}
	}
}
