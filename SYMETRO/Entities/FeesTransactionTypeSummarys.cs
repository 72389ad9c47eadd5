using System.Data;
using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Holds a collection of fees transaction type summaries
	/// </summary>
	public class FeesTransactionTypeSummarys : ListAttribute
	{
		/// <summary>
		/// Construct an empty collection.
		/// </summary>
		public FeesTransactionTypeSummarys() : base( InformationDomainEnum.RelatedData)
		{
		}
		/// <summary>
		/// construct and populate the collection from a data table
		/// </summary>
		/// <param name="dataTable">Data Table</param>
		public FeesTransactionTypeSummarys( DataTable dataTable ) : base( InformationDomainEnum.RelatedData)
		{
			Populate( dataTable );
		}
		/// <summary>
		/// populate the collection from a data table
		/// </summary>
		/// <param name="dataTable">Data Table holding the data</param>
		public void Populate(DataTable dataTable)
		{
			// The list is replaced, not appended to.
			this.Value.Clear();

			foreach (DataRow row in dataTable.Rows)
			{
				this.Value.Add(new FeesTransactionTypeSummary(row));
			}
			// Only the list flag is cleared here; each summary clears its own flags in its
			// constructor.
			ClearChangeFlag();
		}
		/// <summary>
		/// Find a transaction type summary based on a code
		/// </summary>
		/// <param name="code">code</param>
		/// <returns></returns>
		public FeesTransactionTypeSummary ItemByCode( string code)
		{
			foreach (FeesTransactionTypeSummary decision in Value)
			{
				// The match is exact and case-sensitive; the first match wins and null is returned
				// when there is none.
				if ( decision.Code == code)
				{
					return decision;
				}
			}
			return null;
		}
		/// <summary>
		/// Create an arraylist
		/// </summary>
		/// <returns></returns>
		protected override IList createEmptyList()
		{
			return new ArrayList();
		}
	}
}
