/*
 * Returns the group memberships that are current at the moment they are enumerated, using XML held
 * in SymetroDataCache. The groups XML is fetched when the policy forces a refresh or nothing is
 * cached. Memberships are fetched from that groups XML and fetched again when a static key shows
 * they were built for another object or another active-only flag.
 */
namespace Talvenia.MIS.Queries
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Talvenia.MIS.SyncGateway;
    using System.Xml.Linq;

    public class GetGroupMembershipsQuery : IDefineASIMSQuery<IEnumerable<GroupMembership>>
    {
        private readonly GroupTypes groupsToGet;

        // The memberships document last fetched here and whether it holds active groups only.
        private static Tuple<object, bool> membershipsCacheKey;

        public GetGroupMembershipsQuery(GroupTypes groupsToGet)
        {
            this.groupsToGet = groupsToGet;            
        }
        
        public IEnumerable<GroupMembership> Execute()
        {
            if (SymetroDataCache.Current.CachePolicyPolicy == SymetroDataCachePolicy.RefreshCache || string.IsNullOrEmpty(SymetroDataCache.Current.XmlGroups))
            {
                SymetroDataCache.Current.XmlGroups = SymetroGateway.DataInterface.GetGroups();
                SymetroDataCache.Current.XGroups = SymetroDataCache.Current.XmlGroups.ToXDocument();                
            }

            // The memberships are cached apart from the groups, and are fetched again when the
            // cached ones were built for another GroupTypes value or the policy forces a refresh.
            bool activeOnly = groupsToGet == GroupTypes.Active;
            // Copied to a local so that every check below reads the same key.
            var cacheKey = membershipsCacheKey;
            if (SymetroDataCache.Current.CachePolicyPolicy == SymetroDataCachePolicy.RefreshCache ||
                SymetroDataCache.Current.XGroupMemberships == null ||
                cacheKey == null || !ReferenceEquals(cacheKey.Item1, SymetroDataCache.Current.XGroupMemberships) || cacheKey.Item2 != activeOnly)
            { 
                SymetroDataCache.Current.XGroupMemberships = SymetroGateway.DataInterface.GetGroupMemberships(
                        SymetroDataCache.Current.XmlGroups, activeOnly);                                
                // The key holds the exact object reference, so if other code replaces
                // XGroupMemberships, the reference check fails and the memberships are fetched
                // again.
                membershipsCacheKey = Tuple.Create<object, bool>(SymetroDataCache.Current.XGroupMemberships, activeOnly);
            }

            // Filtered lazily against DateTime.Now at enumeration time. Each Membership needs
            // StartDate and EndDate elements. Example: a start of yesterday with an empty EndDate
            // is included, and an EndDate of yesterday is excluded.
            return SymetroDataCache.Current.XGroupMemberships.Descendants("Membership")
                .Where(d => Convert.ToDateTime(d.Element("StartDate").Value) <= DateTime.Now
                    && (string.IsNullOrEmpty(d.Element("EndDate").Value) || Convert.ToDateTime(d.Element("EndDate").Value) >= DateTime.Now))
                .Select(item => new GroupMembership
                {
                    GroupMisID = item.Element("BaseGroupID").Value,
                    MemberMisID = item.Element("PersonID").Value
                });            
        }
    }
}
