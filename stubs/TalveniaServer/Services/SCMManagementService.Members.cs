using System.Collections.Generic;
using System.Data;
using System.Linq;
using Talvenia.General.Collections;
using Talvenia.SchoolMembers;

namespace TalveniaServer
{
    /// <summary>
    /// Part of the stand-in for the Talvenia server's wsSCMManagement web service: member and group uploads
    /// (LorleNo ImportMembersAndGroupsWorker), kept in the store as the school's members and groups.
    /// </summary>
    public partial class SCMManagementService
    {
        /// <summary>
        /// Adds or updates a chunk of the school's members. The counts run from the first chunk of an upload to the
        /// last (isLast), when members not sent are flagged as leavers if removeLeavers is set.
        /// Returns [modified, added, leavers] so far.
        /// </summary>
        public object[] f0050Replacement(object[] credentials, string members, bool removeLeavers, bool isLast)
        {
            int schoolId = School.Id;
            ImportDetailsCollection chunk = (ImportDetailsCollection)new LorleNo.SCSerialization().Deserialize(members);
            MemberImport import = Store.MemberImports.Find(i => i.SchoolId == schoolId);
            if (import == null)
            {
                import = new MemberImport { SchoolId = schoolId };
                Store.MemberImports.Add(import);
            }
            foreach (ImportDetails details in chunk)
            {
                import.MISIDs.Add(details.MISID);
                SchoolMember member = Store.Members.Find(m => m.SchoolId == schoolId && m.MISID == details.MISID);
                if (member == null)
                {
                    member = new SchoolMember { SchoolId = schoolId, MISID = details.MISID };
                    Store.Members.Add(member);
                    import.Added++;
                }
                else if (member.Forename != details.Forename || member.Surname != details.Surname || member.RegGroup != details.RegGroup
                    || member.YearGroup != details.YearGroup || member.RoleType != (int)details.RoleType || member.RollMode != details.RollMode || member.Leaver)
                {
                    import.Modified++;
                }
                member.Forename = details.Forename;
                member.Surname = details.Surname;
                member.RegGroup = details.RegGroup;
                member.YearGroup = details.YearGroup;
                member.RoleType = (int)details.RoleType;
                member.RollMode = details.RollMode;
                member.Leaver = false;
            }
            if (isLast)
            {
                if (removeLeavers)
                {
                    foreach (SchoolMember leaver in Store.Members.Where(m => m.SchoolId == schoolId && !m.Leaver && !import.MISIDs.Contains(m.MISID)))
                    {
                        leaver.Leaver = true;
                        import.Leavers++;
                    }
                }
                Store.MemberImports.Remove(import);
            }
            return new object[] { import.Modified, import.Added, import.Leavers };
        }

        /// <summary>
        /// Adds or updates a chunk of the school's groups, each with its members' MIS IDs.
        /// </summary>
        public void f0060(object[] credentials, string groups, bool isLast)
        {
            int schoolId = School.Id;
            foreach (GroupDetails details in (GroupDetailsCollection)new LorleNo.SCSerialization().Deserialize(groups))
            {
                SchoolGroup group = Store.Groups.Find(g => g.SchoolId == schoolId && g.GroupMISID == details.GroupMISID);
                if (group == null)
                {
                    group = new SchoolGroup { SchoolId = schoolId, GroupMISID = details.GroupMISID };
                    Store.Groups.Add(group);
                }
                group.Description = details.Description;
                group.GroupType = details.GroupType;
                group.Members = details.Members.Cast<string>().Distinct().ToList();
            }
        }

        /// <summary>
        /// The school's groups with their members, one row per membership, then the members in no group (serialized
        /// DataTable: GroupMISID, GroupDescription, GroupType, MISID, Forename, Surname, RoleType).
        /// </summary>
        public string GetGroupsAndMembers(object[] credentials)
        {
            int schoolId = School.Id;
            DataTable table = new DataTable("GroupsMembers");
            foreach (string column in new[] { "GroupMISID", "GroupDescription", "GroupType", "MISID", "Forename", "Surname" }) table.Columns.Add(column);
            table.Columns.Add("RoleType", typeof(int));
            List<SchoolMember> members = Store.Members.Where(m => m.SchoolId == schoolId && !m.Leaver).ToList();
            HashSet<string> grouped = new HashSet<string>();
            foreach (SchoolGroup group in Store.Groups.Where(g => g.SchoolId == schoolId))
            {
                foreach (SchoolMember member in members.Where(m => group.Members.Contains(m.MISID)))
                {
                    table.Rows.Add(group.GroupMISID, group.Description, group.GroupType, member.MISID, member.Forename, member.Surname, member.RoleType);
                    grouped.Add(member.MISID);
                }
            }
            foreach (SchoolMember member in members.Where(m => !grouped.Contains(m.MISID)))
            {
                table.Rows.Add("", "", "", member.MISID, member.Forename, member.Surname, member.RoleType);
            }
            return new LorleNo.SCSerialization().Serialize(table);
        }
    }
}
