using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.Entities
{
	public class FeesChargeCodeTypes : AbstractCollection
	{
		#region Constructors
		public FeesChargeCodeTypes() : base()
		{
			
		}

		/// <summary>
		/// Constructor to create a collection from a data table of data rows.
		/// </summary>
		public FeesChargeCodeTypes( DataTable dataTable ) : base()
		{
		    Clear();

			foreach ( DataRow dataRow in dataTable.Rows ) 
			{
				((IIDCodeDescriptionEntityCollection)this).Add( new FeesChargeCodeType( dataRow ) );
			}
		}

		#endregion
	}
}
