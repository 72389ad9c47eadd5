using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Collection of summarise lookups, one per data table row.
	/// </summary>
	public class FeesChargeCodeSummarises : AbstractCollection
	{
		#region Constructors
		public FeesChargeCodeSummarises() : base()
		{
			
		}

		/// <summary>
		/// Constructor to create a collection from a data table of data rows.
		/// </summary>
		public FeesChargeCodeSummarises( DataTable dataTable ) : base()
		{
		    // Cleared first so that only this table's rows end up in the collection.
		    Clear();

			foreach ( DataRow dataRow in dataTable.Rows ) 
			{
				((IIDCodeDescriptionEntityCollection)this).Add( new FeesChargeCodeSummarise( dataRow ) );
			}
		}

		#endregion
	}
}
