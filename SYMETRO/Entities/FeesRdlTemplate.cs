using System;
using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.Entities
{
	/// <summary>
	/// This represents an RDL Template object
	/// </summary>
	public class FeesRdlTemplate : AbstractDataLookup
	{
		#region Constructors
		/// <summary>
		/// <para>This constructor sets up the template attributes</para>
		/// </summary>
		public FeesRdlTemplate() : base()
		{
		}

		/// <summary>
		/// <para>This constructor sets up the template attributes from a dataRow</para>
		/// </summary>
		public FeesRdlTemplate(DataRow dataRow)
		{
			// These columns are bound onto the generic lookup slots: name goes into Code and
			// is_default into Description. Any code reading Description therefore gets the default
			// flag, not a text description.
			SqlBinding.BindAttribute(dataRow, "rdl_template_id",	IDAttribute);
			SqlBinding.BindAttribute(dataRow, "name", CodeAttribute);
			SqlBinding.BindAttribute(dataRow, "is_default", DescriptionAttribute);
			SqlBinding.BindAttribute(dataRow, "active", active);
		}
		#endregion

		public override string ToString()
		{
			// The template name is shown, because the name column is bound to Code.
			return Code;
		}		
	}

	/// <summary>
	/// <para>This is a collection of RDL template objects</para>
	/// </summary>
	public class FeesRdlTemplates : AbstractCollection
	{
		#region Constructors
		/// <summary>
		/// <para>This constructor creates a blank collection of RDL template objects</para>
		/// </summary>
		public FeesRdlTemplates() : base()
		{
		}

		/// <summary>
		/// <para>This constructor populates the collection of RDL template objects given a datatable</para>
		/// </summary>
		public FeesRdlTemplates(DataTable dataTable) : base()
		{
			// Rows are added in table order, so Item(i) matches row i of the source table.
			foreach(DataRow dataRow in dataTable.Rows)
			{
				Add(new FeesRdlTemplate(dataRow));
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// <para>This adds an RDL template object to the collection</para>
		/// </summary>
		public void Add(FeesRdlTemplate item)
		{
			base.Add(item);
		}

		/// <summary>
		/// <para>This returns an RDL template object from the collection at the given index</para>
		/// </summary>
		public new FeesRdlTemplate Item(Int32 index)
		{
			// The cast uses "as", so an element that is not an RDL template comes back as null.
			return base.Item(index) as FeesRdlTemplate;
		}
		#endregion
	}
}
