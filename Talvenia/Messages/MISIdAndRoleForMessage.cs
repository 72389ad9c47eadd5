using System;
using Talvenia.SchoolMembers;

namespace Talvenia.Messages
{
    /// <summary>
    /// A message recipient as the server reports it: SYMETRO person id (empty for members added by
    /// hand), Talvenia member id, role and display name.
    /// </summary>
    [Serializable]
    public class MISIdAndRoleForMessage
    {
        public string MisID { get; set; }
        public int SCMID { get; set; }
        public RoleTypeEnum RoleID { get; set; }
        public string Member { get; set; }
    }
}
