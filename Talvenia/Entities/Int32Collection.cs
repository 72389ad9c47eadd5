using System;
using System.Collections;

namespace Talvenia.Entities
{
    /// <summary>
    /// A list of ints (e.g. SYMETRO person ids).
    /// </summary>
    [Serializable]
    public class Int32Collection : CollectionBase
    {
        public int this[int index]
        {
            get { return (int)List[index]; }
            set { List[index] = value; }
        }

        public void Add(int item)
        {
            List.Add(item);
        }

        public bool ItemExists(int item)
        {
            return List.Contains(item);
        }
    }
}
