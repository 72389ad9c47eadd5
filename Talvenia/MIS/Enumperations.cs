/*
 * Declares combinable group-activity flags, where All covers both, and a two-value cache policy.
 */
using System;

namespace Talvenia.MIS
{
    [Flags]
    public enum GroupTypes
    {
        Active = 1,
        Inactive = 2,
        All = Active | Inactive
    }
    public enum SymetroDataCachePolicy
    {
        RefreshCache = 1,
        UseCacheIfAvailable = 2
    }
}
