using System;
using Talvenia.SchoolMembers;

namespace Talvenia.General.Collections
{
    /// <summary>
    /// Groups built for an import, sent to the server in chunks.
    /// </summary>
    [Serializable()]
    public class GroupDetailsCollection : System.Collections.CollectionBase
    {
        public GroupDetails this[int index]
        {
            get { return (GroupDetails)List[index]; }
            set { List[index] = value; }
        }

        public void Add(GroupDetails group)
        {
            if (group != null) List.Add(group);
        }

        /// <summary>
        /// The index of the group with this MIS ID, or -1.
        /// </summary>
        public int IndexOf(string groupMISID)
        {
            for (int index = 0; index < Count; index++)
            {
                if (this[index].GroupMISID == groupMISID) return index;
            }
            return -1;
        }

        /// <summary>
        /// Drops the groups that have no members.
        /// </summary>
        public void RemoveEmpty()
        {
            for (int index = Count - 1; index >= 0; index--)
            {
                if (this[index].Members.Count == 0) List.RemoveAt(index);
            }
        }

        /// <summary>
        /// The groups from start, at most size of them.
        /// </summary>
        public GroupDetailsCollection GetChunk(int start, int size)
        {
            GroupDetailsCollection chunk = new GroupDetailsCollection();
            for (int index = start; index < Count && index < start + size; index++)
            {
                chunk.Add(this[index]);
            }
            return chunk;
        }
    }
}
