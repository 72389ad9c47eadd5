using System;

namespace SYMETRO.Entities 
{
	/// <summary>
	/// FeesTxnType entity
	/// </summary>
	public class FeesTxnType : AbstractDataLookup
	{
		/// <summary>
		/// construct new instance of Transaction
		/// </summary>
		public FeesTxnType()
		{	
		}
		/// <summary>
		/// Constructs a Fees Transaction Type with the given values
		/// </summary>
		/// <param name="id"></param>
		/// <param name="code"></param>
		/// <param name="description"></param>
		/// <param name="active"></param>
		public FeesTxnType(int id, string code, string description, bool active)
		{
			// Values are set through the attribute properties, so each one follows that
			// attribute's own rules.
			IDAttribute.Value = id;
			CodeAttribute.Value = code;
			DescriptionAttribute.Value = description;
			ActiveAttribute.Value = active;
		}
	}
}
