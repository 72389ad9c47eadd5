using System;
using Talvenia.SchoolMembers;

namespace Talvenia.General.Collections
{
    /// <summary>
    /// The members read from an import file, sent to the server in chunks.
    /// </summary>
    [Serializable()]
    public class ImportDetailsCollection : System.Collections.CollectionBase
    {
        public ImportDetails this[int index]
        {
            get { return (ImportDetails)List[index]; }
            set { List[index] = value; }
        }

        public void Add(ImportDetails member)
        {
            if (member != null) List.Add(member);
        }

        /// <summary>
        /// Drops the members that have no MIS ID or no known role.
        /// </summary>
        public void RemoveInvalidMembers()
        {
            for (int index = Count - 1; index >= 0; index--)
            {
                if (!this[index].IsValid) List.RemoveAt(index);
            }
        }

        /// <summary>
        /// The members from start, at most size of them.
        /// </summary>
        public ImportDetailsCollection GetChunk(int start, int size)
        {
            ImportDetailsCollection chunk = new ImportDetailsCollection();
            for (int index = start; index < Count && index < start + size; index++)
            {
                chunk.Add(this[index]);
            }
            return chunk;
        }
    }
}
