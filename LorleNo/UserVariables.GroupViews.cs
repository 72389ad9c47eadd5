using System.Data;

namespace LorleNo
{
    public partial class UserVariables
    {
        private DataView fullListGroupsMembers;
        private DataView groupMembers;

        /// <summary>
        /// The school's groups with their members, one row per membership (and the members in no group), from the server.
        /// Set to null to have it downloaded again when next read.
        /// </summary>
        public DataView dvFullListGroupsMembers
        {
            get
            {
                if (fullListGroupsMembers == null)
                {
                    fullListGroupsMembers = new DataView((DataTable)SCSerialization.Deserialize(wsSCMManagement.GetGroupsAndMembers(objCredentials)));
                }
                return fullListGroupsMembers;
            }
            set { fullListGroupsMembers = value; }
        }

        /// <summary>
        /// A view of the same rows for a screen to filter (e.g. one group's members); null = made again when next read.
        /// </summary>
        public DataView dvGroupMembers
        {
            get
            {
                if (groupMembers == null) groupMembers = new DataView(dvFullListGroupsMembers.Table);
                return groupMembers;
            }
            set { groupMembers = value; }
        }
    }
}
