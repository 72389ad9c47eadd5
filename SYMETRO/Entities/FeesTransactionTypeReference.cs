namespace SYMETRO.Entities 
{
	/// <summary>
	/// FeesTransactionTypeReference entity
	/// </summary>
	public class FeesTransactionTypeReference : AbstractLookup 
	{
		/// <summary>
		/// construct new instance of reference object
		/// </summary>
		public FeesTransactionTypeReference(int id, string code, string description, bool active) : base(id, code, description, true )
		{	
		}
	}
}
