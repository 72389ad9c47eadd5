/*
 * Compares data objects through reflection by the values of their public properties, skipping
 * ExtensionData, so two separately built objects with the same values count as equal. The hash
 * folds the same property values, so it agrees with Equals.
 */
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.EqualityComparer
{
    public class TalveniaDataObjectComparer : IEqualityComparer<TalveniaDataObject>
    {
        /// <summary>
        /// Unequal hashes short-circuit the check; otherwise every public property except
        /// ExtensionData is compared by value.
        /// </summary>
        public bool Equals(TalveniaDataObject x, TalveniaDataObject y)
        {
            if (GetHashCode(x) != GetHashCode(y))
            {
                return false;
            }

            return x.GetType().GetProperties().Where(q => q.Name != "ExtensionData").All(item => object.Equals(item.GetValue(x, null), item.GetValue(y, null)));
        }

        public int GetHashCode(TalveniaDataObject dataObject)
        {
            // Null values hash as 0, and hashes are folded left to right, so property hashes 2
            // then 5 give 2*37+5 = 79.
            return dataObject.GetType().GetProperties().Where(q => q.Name != "ExtensionData").Select(w => (w.GetValue(dataObject, null) ?? 0).GetHashCode()).Aggregate((a, b) => a * 37 + b);
        }
    }
}
