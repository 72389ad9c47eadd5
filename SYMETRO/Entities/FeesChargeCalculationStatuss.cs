using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Collection of charge calculation statuses, one per data table row.
	/// </summary>
	public class FeesChargeCalculationStatuss : AbstractCollection
	{
		#region Constructors
		public FeesChargeCalculationStatuss() : base()
		{
			
		}

		/// <summary>
		/// Constructor to create a collection from a data table of data rows.
		/// </summary>
		public FeesChargeCalculationStatuss( DataTable dataTable ) : base()
		{
		    // Cleared first so that repeated construction never mixes in old entries.
		    Clear();

			foreach ( DataRow dataRow in dataTable.Rows ) 
			{
				((IIDCodeDescriptionEntityCollection)this).Add( new FeesChargeCalculationStatus( dataRow ) );
			}
		}

		#endregion
	}
}
