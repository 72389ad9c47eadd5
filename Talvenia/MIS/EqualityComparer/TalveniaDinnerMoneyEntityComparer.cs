using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.EqualityComparer
{
    /// <summary>
    /// Treats two dinner money sync actions as duplicates when their Reference and MisID both
    /// match; every Entity must be an TalveniaDinnerMoneyEntity or the cast throws.
    /// </summary>
    class TalveniaDinnerMoneyEntityComparer:IEqualityComparer<SyncAction>
    {
        #region IEqualityComparer<SyncAction> Members

        public bool Equals(SyncAction m1, SyncAction m2)
        {
            if (((TalveniaDinnerMoneyEntity)m1.Entity).Reference ==
                        ((TalveniaDinnerMoneyEntity)m2.Entity).Reference
                    &&
                    ((TalveniaDinnerMoneyEntity)m1.Entity).MisID ==
                        ((TalveniaDinnerMoneyEntity)m2.Entity).MisID)
            {
                return true;
            }

            return false;
        }

        public int GetHashCode(SyncAction m)
        {
            long misid;
            if (long.TryParse(((TalveniaDinnerMoneyEntity)m.Entity).MisID, out misid))
            {
                // Numeric MisIDs are hashed as Reference XOR the id, so equal pairs always give
                // equal hashes.
                return (((TalveniaDinnerMoneyEntity)m.Entity).Reference ^ misid).GetHashCode();
            }
            else
            {
                // For a non-numeric MisID the hash comes from the concatenated text, which still
                // agrees with Equals because equal pairs give identical strings.
                string hash = string.Concat(((TalveniaDinnerMoneyEntity)m.Entity).Reference, ((TalveniaDinnerMoneyEntity)m.Entity).MisID);
                return hash.GetHashCode();
            }

        }

        #endregion
    }
}
