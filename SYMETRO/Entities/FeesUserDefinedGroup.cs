using System;
using System.Data;

namespace SYMETRO.Entities 
{
	/// <summary>
	/// FeesUserDefinedGroup
	/// </summary>
	public class FeesUserDefinedGroup : IIDEntity, IValidateable
	{
		/// <summary>
		/// Construct an emppty Fees User Defined Group
		/// </summary>
		public FeesUserDefinedGroup()
		{	
			initialiseAttributes();
			
		}
		/// <summary>
		/// Initialise the attributes of the Fees User Defined Group
		/// </summary>
		public void initialiseAttributes()
		{
		}

		/// <summary>
		/// Construct a FeesUserDefinedGroup from a data row
		/// </summary>
		/// <param name="dataRow">data row holding the details</param>
		public FeesUserDefinedGroup(DataRow dataRow)
		{
			// This constructor does not call initialiseAttributes, so any setup added there will
			// not reach groups loaded from a row.
			Populate(dataRow);
		}

		/// <summary>
		/// Hold the Status of this entity
		/// </summary>
		private FeesEntityStatusEnum status;

		/// <summary>
		/// Gets or sets the status property.
		/// </summary>
		public FeesEntityStatusEnum Status{ get{ return status; } set{ status = value;}}
		
		///	<summary>
		/// Populate the UDG from the dataRow
		///	</summary>
		/// <param name="dataRow"></param>
		public void Populate(DataRow dataRow)
		{
			SqlBinding.BindAttribute(dataRow, "base_group_id", BaseGroupIdAttribute);
			SqlBinding.BindAttribute(dataRow, "code", CodeAttribute);
			SqlBinding.BindAttribute(dataRow, "description", DescriptionAttribute);
			// A group just loaded is marked Unchanged and its flags cleared, so it counts as
			// saved.
			status = FeesEntityStatusEnum.Unchanged;
			AbstractAttribute.ClearChangeFlags(this);
		}
		/// <summary>
		/// ID used for the entity list
		/// </summary>
		public int ID
		{
			// ID and BaseGroupId read the same attribute, so setting ID also changes BaseGroupId.
			get{ return baseGroupId.Value;}
			set{ baseGroupId.Value = value;}
		}
		IntegerAttribute baseGroupId = new IntegerAttribute( InformationDomainEnum.RelatedData);
		/// <summary>
		/// Gets the base group id property.
		/// </summary>
		public int BaseGroupId
		{ 
			get{ return baseGroupId.Value; }
		}
		/// <summary>
		/// Gets base group id attribute property.
		/// </summary>
		public IntegerAttribute BaseGroupIdAttribute
		{ 
			get {return baseGroupId;}
		}

		/// <summary>
		/// The code allows 1 to 10 characters.
		/// </summary>
		private StringAttribute code =  new StringAttribute( 1, 10, InformationDomainEnum.RelatedData);
		/// <summary>
		/// Gets the code property.
		/// </summary>
		public string Code
		{ 
			// The code is upper-cased on both read and write through this property; writes through
			// CodeAttribute are stored as given.
			get{ return code.Value.ToUpper();} 
			set{ code.Value = value.ToUpper();}
		}
		/// <summary>
		/// Gets code property.
		/// </summary>
		public StringAttribute CodeAttribute
		{ 
			get {return code;}
		}

		private StringAttribute description = new StringAttribute( 1, 32, InformationDomainEnum.RelatedData);
		/// <summary>
		/// Gets or sets the description property.
		/// </summary>
		public string Description
		{ 
			get{ return description.Value;} 
			set{ description.Value = value;}
		}
		/// <summary>
		/// Gets description property.
		/// </summary>
		public StringAttribute DescriptionAttribute
		{ 
			get {return description;}
		}

		/// <summary>
		/// Clear the changed flag for this object and its attributes
		/// </summary>
		public void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
		}

		/// <summary>
		/// Are all the contents valid
		/// </summary>
		/// <returns>true if valid</returns>
		public bool Valid()
		{
			return AbstractAttribute.Valid(this);
		}

		/// <summary>
		/// Has this objcet or one of its child attributes been changed.
		/// </summary>
		/// <returns>true not saved changes</returns>
		public bool Changed()
		{
			bool changed = AbstractAttribute.Changed(this);
			return changed;
		}

		/// <summary>
		/// Undo changes for this and all child attributes
		/// </summary>
		public void UndoChanges()
		{
			AbstractAttribute.UndoChanges(this);
		}

		/// <summary>
		/// Generate the xml that will be sent to the database.
		/// </summary>
		/// <param name="xmlParameter">parameter object holding the XML</param>
		public void GenerateXML(DatabaseXMLParameter xmlParameter)
		{
			// Each slot must match the column at the same position in GetXMLColumnNames.
			object[] dataArray = new object[4];
			dataArray[0] = BaseGroupIdAttribute;
			dataArray[1] = CodeAttribute;
			dataArray[2] = DescriptionAttribute;
			// The status is sent as the integer value of its enum member.
			dataArray[3] = (int) status;
			xmlParameter.AppendData(dataArray);
		}
		/// <summary>
		/// Get the list of column names required to store the type of object.
		/// </summary>
		/// <returns></returns>
		public static string[] GetXMLColumnNames()
		{
			// Reordering these names requires the same change to the slots in GenerateXML.
			return new string[]
			{
				"baseGroupId",
				"code",
				"description",
				"status"
			};
		}
	}
}
