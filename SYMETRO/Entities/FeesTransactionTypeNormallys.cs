using System.Data;

namespace SYMETRO.Entities 
{
	/// <summary>
	/// FeesTransactionTypeNormallys collection
	/// </summary>
	public class FeesTransactionTypeNormallys : AbstractCollection
	{
		/// <summary>
		/// Construct an empty FeesNormallys
		/// </summary>
		public FeesTransactionTypeNormallys()
		{	
		}

		/// <summary>
		/// Construct an collection of transaction types
		/// based on the data from a data table
		/// </summary>
		/// <param name="dataTable"></param>
		public FeesTransactionTypeNormallys(DataTable dataTable)
		{
			// Starts from an empty collection and adds one entry per row, in row order.
			Clear();
			foreach (DataRow row in dataTable.Rows)
			{
				Add(new FeesTransactionTypeNormally(row));
			}
		}

		/// <summary>
		/// Add a transaction type
		/// </summary>
		/// <param name="type"></param>
		public void	Add(FeesTransactionTypeNormally type)
		{
			base.Add(type);
		}

		/// <summary>
		/// Is any entity in the collection changed?
		/// </summary>
		/// <returns></returns>
		public bool Changed()
		{
			// Every entry is visited without stopping early; the result is true if any entry
			// reports a change.
			bool changed = false;
			foreach( FeesTransactionTypeNormally entity in this)
			{
				changed = changed || entity.Changed();
			}
			return changed;
		}


		/// <summary>
		/// is the collection valid
		/// </summary>
		/// <returns></returns>
		public bool Valid()
		{
			// Once one entry fails, the && skips Valid on the rest, so their errors are not
			// collected.
			bool valid = true;
			foreach( FeesTransactionTypeNormally entity in this)
			{
				valid = valid && entity.Valid();
			}
			return valid;
		}

		/// <summary>
		/// Clear all the change flags
		/// </summary>
		public void ClearChangeFlags()
		{
			// Flags are cleared on every entry, so Changed() then returns false.
			foreach( FeesTransactionTypeNormally entity in this)
			{
				entity.ClearChangeFlags();
			}
		}

		/// <summary>
		/// Undo the changes
		/// </summary>
		public void UndoChanges()
		{
			foreach( FeesTransactionTypeNormally entity in this)
			{
				entity.UndoChanges();
			}
		}
	}
}
