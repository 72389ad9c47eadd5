using System.Data;

namespace SYMETRO.Entities 
{
	/// <summary>
	/// Details of a Fees Transaction base type
	/// </summary>
	public class FeesTransactionTypeNormally : AbstractDataLookup
	{
		/// <summary>
		/// Construct an empty Fees Transaction base type
		/// </summary>
		public FeesTransactionTypeNormally()
		{	
			
		}
		/// <summary>
		/// Construct a Fees Transaction base type from a data row
		/// </summary>
		/// <param name="dataRow">data row holding the details</param>
		public FeesTransactionTypeNormally(DataRow dataRow)
		{
			// The id comes from the "transaction_base_type_id" column.
			SqlBinding.BindAttribute(dataRow,	"transaction_base_type_id", id);
			SqlBinding.BindAttribute(dataRow, "Code", code);
			SqlBinding.BindAttribute(dataRow, "Description", description);
			SqlBinding.BindAttribute(dataRow, "active", active);
			// Active is set true after binding, so every base type read from a row is active
			// whatever the column holds.
			active.Value = true;
		}

	}
}
