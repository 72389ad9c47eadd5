using System.Data;

namespace SYMETRO.Entities 
{
	/// <summary>
	/// FeesTransactionTypeBasic
	/// </summary>
	public class FeesTransactionTypeBasic : AbstractDataLookup
	{
		/// <summary>
		/// Construct an empty FeesTransactionTypeBasic
		/// </summary>
		public FeesTransactionTypeBasic()
		{	
			
		}
		/// <summary>
		/// Construct a FeesTransactionTypeBasic from a data row
		/// </summary>
		/// <param name="dataRow">data object containing data</param>
		public FeesTransactionTypeBasic(DataRow dataRow)
		{
			// The id comes from the "basic_transaction_type_id" column.
			SqlBinding.BindAttribute(dataRow,	"basic_transaction_type_id", id);
			SqlBinding.BindAttribute(dataRow, "Code", code);
			SqlBinding.BindAttribute(dataRow, "Description", description);
			SqlBinding.BindAttribute(dataRow, "active", active);
			// Active is set true after binding, so every basic type read from a row is active
			// whatever the column holds.
			active.Value = true;
		}

	}
}
