using System;

namespace Talvenia.SchoolMembers
{
    /// <summary>
    /// Whether a school member is imported in, as held in SchoolMemberImportInStatusCollection.
    /// </summary>
    [Serializable]
    public class SchoolMemberImportInStatus
    {
        public long SchoolMemberID;
        public bool ImportIn;
    }
}
