using System;

namespace Talvenia.Entities
{
    /// <summary>
    /// An explanation of a school member's absence, held in AbsenceExplanationCollection by SchoolMemberID.
    /// </summary>
    [Serializable]
    public class AbsenceExplanation
    {
        public long SchoolMemberID;
    }
}
