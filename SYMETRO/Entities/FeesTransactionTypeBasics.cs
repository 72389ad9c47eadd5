using System.Data;

namespace SYMETRO.Entities 
{
	/// <summary>
	/// FeestransactionTypeBasics collection
	/// </summary>
	public class FeesTransactionTypeBasics : AbstractCollection
	{
		/// <summary>
		/// constructor with no parameters
		/// </summary>
		public FeesTransactionTypeBasics()
		{	
		}

		/// <summary>
		/// Construct a collection from a table
		/// </summary>
		/// <param name="dataTable"></param>
		public FeesTransactionTypeBasics(DataTable dataTable)
		{
			// Starts from an empty collection and adds one entry per row, in row order.
			Clear();
			foreach (DataRow row in dataTable.Rows)
			{
				Add(new FeesTransactionTypeBasic(row));
			}
		}

		/// <summary>
		/// Add a transaction type
		/// </summary>
		/// <param name="type"></param>

		public void	Add(FeesTransactionTypeBasic type)
		{
			base.Add(type);
		}

		/// <summary>
		/// Is any have the collection changed
		/// </summary>
		/// <returns></returns>
		public bool Changed()
		{
			// Every entry is visited without stopping early; the result is true if any entry
			// reports a change.
			bool changed = false;
			foreach( FeesTransactionTypeBasic entity in this)
			{
				changed = changed || entity.Changed();
			}
			return changed;
		}


		/// <summary>
		/// Validate the contents of the collection
		/// </summary>
		/// <returns></returns>
		public bool Valid()
		{
			// Once one entry fails, the && skips Valid on the rest, so their errors are not
			// collected.
			bool valid = true;
			foreach( FeesTransactionTypeBasic entity in this)
			{
				valid = valid && entity.Valid();
			}
			return valid;
		}

		/// <summary>
		/// Clear Change flags
		/// </summary>
		public void ClearChangeFlags()
		{
			// Flags are cleared on every entry, so Changed() then returns false.
			foreach( FeesTransactionTypeBasic entity in this)
			{
				entity.ClearChangeFlags();
			}
		}

		/// <summary>
		/// Undo the Changes
		/// </summary>
		public void UndoChanges()
		{
			foreach( FeesTransactionTypeBasic entity in this)
			{
				entity.UndoChanges();
			}
		}
	}
}
