using System.Collections;

namespace Talvenia.General
{
    /// <summary>
    /// used to numeric comparisons
    /// This is system safe (not culture specific)
    /// </summary>
    public class NumericComparer : IComparer
    {
        public NumericComparer()
        {
        }
        /// <summary>
        /// Only compares two strings, using logical order where "2" sorts before "10". Any other
        /// pair returns -1, even when the two are equal.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x is string && y is string)
                return StringLogicalComparer.Compare((string)x, (string)y);
             
            return -1;
        }
    }
}
