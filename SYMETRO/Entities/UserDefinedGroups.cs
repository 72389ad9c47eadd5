/*
 * Defines a group type for user defined groups and a collection of them, built with one group per
 * DataTable row. The collection's Add and Item accessors pass through to AbstractGroups and cast
 * the results to UserDefinedGroup, and the string form of Item looks the group up by code.
 */
namespace SYMETRO.Entities
{
	using System.Data;

	public class UserDefinedGroup : AbstractGroup 
	{
		public UserDefinedGroup () : base (BaseGroupTypeEnum.UserDefinedGroup)
		{ }
		public UserDefinedGroup (BaseGroupType type, DataRow row) : base (type,row)
		{}
	}

	//********************************************************************************************

	public class UserDefinedGroups : AbstractGroups
	{
		public UserDefinedGroups (DataTable table) : base (BaseGroupTypeEnum.UserDefinedGroup)
		{
			// Each row becomes a group that shares the collection's BaseGroupType.
			foreach (DataRow row in table.Rows)
				this.Add (new UserDefinedGroup (this.BaseGroupType, row));
		}

		public void Add (UserDefinedGroup group)
		{
			base.Add (group);
		}

		public new UserDefinedGroup Item (int index)
		{
			// The cast throws InvalidCastException if the stored item is some other group type.
			return (UserDefinedGroup)base.Item (index);
		}

		public new UserDefinedGroup Item (string code)
		{
			return (UserDefinedGroup)base.ItemByCode(code);
		}
	}
}
