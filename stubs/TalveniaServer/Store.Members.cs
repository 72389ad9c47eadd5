using System.Collections.Generic;

namespace TalveniaServer
{
    /// <summary>
    /// Part of the Talvenia server stand-in's store: the school members and groups that member imports
    /// (wsSCMManagement.f0050Replacement, f0060) upload, and the import each school has under way.
    /// </summary>
    public partial class Store
    {
        public List<SchoolMember> Members = new List<SchoolMember>();
        public List<SchoolGroup> Groups = new List<SchoolGroup>();
        public List<MemberImport> MemberImports = new List<MemberImport>();
    }

    public class SchoolMember
    {
        public int SchoolId;
        public string MISID;
        public string Forename;
        public string Surname;
        public string RegGroup;
        public string YearGroup;
        /// <summary>Talvenia.SchoolMembers.RoleTypeEnum as a number.</summary>
        public int RoleType;
        public string RollMode;
        public bool Leaver;
    }

    public class SchoolGroup
    {
        public int SchoolId;
        public string GroupMISID;
        public string Description;
        public string GroupType;
        /// <summary>MIS IDs of the group's members.</summary>
        public List<string> Members = new List<string>();
    }

    /// <summary>
    /// A member upload from its first chunk to its last: the MIS IDs sent and the running counts.
    /// </summary>
    public class MemberImport
    {
        public int SchoolId;
        public HashSet<string> MISIDs = new HashSet<string>();
        public int Modified;
        public int Added;
        public int Leavers;
    }
}
