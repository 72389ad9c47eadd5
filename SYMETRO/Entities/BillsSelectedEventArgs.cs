namespace SYMETRO.Entities
{
	using System;

	/// <summary>
	/// Event Arguments Object to return Bill Numbers
	/// </summary>
	public class BillsSelectedEventArgs 
	{
		private readonly FeesBillNumbers entityObject;

		/// <summary>
		/// Create a new instance of the Class
		/// </summary>
		/// <param name="sums">The Numbers to create the class with</param>
		public BillsSelectedEventArgs(FeesBillNumbers sums)
		{
			entityObject = sums;
		}

		/// <summary>
		/// Get the Bills in the event args
		/// </summary>
		/// <returns> a FeesBillNumbers object containing the Bills in this event args</returns>
		public FeesBillNumbers SelectedBills
		{
			get { return entityObject; }
		}
	}
}
