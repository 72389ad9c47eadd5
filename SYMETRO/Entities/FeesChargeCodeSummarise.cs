/*
 * Lookup entry for a charge code summarise option, bound from a data row keyed by
 * charge_code_summarise_id.
 */
using System.ComponentModel;
using System.Data;
using PermissionsEntities;
using BasePlugins;
using UDFEntities;
using DBAdapterComponent;
using Cache;
using XMLServices;

namespace SYMETRO.Entities
{
	public class FeesChargeCodeSummarise : AbstractDataLookup
	{
		#region Constructors

		public FeesChargeCodeSummarise() : base()
		{
			initialiseAttributes();
		}

		public void initialiseAttributes() 
		{
		}
		
		public FeesChargeCodeSummarise( DataRow dataRow ) : base()
		{
			SqlBinding.BindAttribute(dataRow, "charge_code_summarise_id", id);
			SqlBinding.BindAttribute(dataRow, "Code", code);
			SqlBinding.BindAttribute(dataRow, "Description", description);
			SqlBinding.BindAttribute(dataRow, "active", active);
			// Overrides whatever the active column held, so every entry built from a row is
			// active, even one whose row says false.
			active.Value = true;
		}

		#endregion
	}
}
