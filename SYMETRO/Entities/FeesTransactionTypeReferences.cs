namespace SYMETRO.Entities 
{
	/// <summary>
	/// FeesTransactionTypeReferences collection
	/// </summary>
	public class FeesTransactionTypeReferences : AbstractCollection
	{
		/// <summary>
		/// Construct the collection of reference types
		/// </summary>
		public FeesTransactionTypeReferences()
		{	
			
			// A fixed list of three reference kinds with ids 1 to 3, not read from the database;
			// FeesTransactionTypeReference passes true as active whatever argument it is given.
			Clear();

			((IIDCodeDescriptionEntityCollection)this).Add(new FeesTransactionTypeReference(1,"None","None",true));
			((IIDCodeDescriptionEntityCollection)this).Add(new FeesTransactionTypeReference(2,"Giro","Giro Number",true));
			((IIDCodeDescriptionEntityCollection)this).Add(new FeesTransactionTypeReference(3,"Bill","Bill Number",true));
		}
		/// <summary>
		/// Construct an entity for the collection
		/// </summary>
		public void Add()
		{			
		}

		/// <summary>
		/// check for any changes in the collection.
		/// </summary>
		/// <returns></returns>
		public bool Changed()
		{
			// Every entry is visited; the result is true if any entry reports a change.
			bool changed = false;
			foreach( FeesTransactionTypeReference entity in this)
			{
				changed = changed || entity.Changed();
			}
			return changed;
		}

		/// <summary>
		/// are the objects in the collectionvalid
		/// </summary>
		/// <returns></returns>

		public bool Valid()
		{
			// Once one entry fails, the && skips Valid on the rest.
			bool valid = true;
			foreach( FeesTransactionTypeReference entity in this)
			{
				valid = valid && entity.Valid();
			}
			return valid;
		}

		/// <summary>
		///  clear all the change flags
		/// </summary>

		public void ClearChangeFlags()
		{
			// Flags are cleared on every entry, so Changed() then returns false.
			foreach( FeesTransactionTypeReference entity in this)
			{
				entity.ClearChangeFlags();
			}
		}

		/// <summary>
		///  undo all the changes
		/// </summary>
		public void UndoChanges()
		{
			foreach( FeesTransactionTypeReference entity in this)
			{
				entity.UndoChanges();
			}
		}
	}
}
