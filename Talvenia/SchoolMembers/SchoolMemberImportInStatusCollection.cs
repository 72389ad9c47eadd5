/*
 * Typed, serializable list of SchoolMemberImportInStatus items built on CollectionBase, where
 * out-of-range reads and removals are tolerated.
 */
using System.Collections;

namespace Talvenia.SchoolMembers
{
    [System.Serializable()]
    public class SchoolMemberImportInStatusCollection : CollectionBase
    {
        public SchoolMemberImportInStatus this[int index]
        {
            get
            {
                // An index below zero or at or past Count yields null instead of throwing; with 3
                // items, index 3 returns null.
                return (index >= 0 && index < Count) ? (SchoolMemberImportInStatus)List[index] : null;
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Adds into collection
        /// </summary>
        /// <param name="schoolMember"></param>
        public void Add(SchoolMemberImportInStatus schoolMember)
        {
            // Null items are skipped, so a null from the getter signals an out-of-range index.
            if (schoolMember != null)
            {
                List.Add(schoolMember);
            }
        }

        /// <summary>
        /// Removes From collection
        /// </summary>
        public void Remove(int index)
        {
            // Out-of-range indexes are ignored rather than raising an exception.
            if (index >= 0 && index < Count)
            {
                List.RemoveAt(index);
            }
        }

    }
}
