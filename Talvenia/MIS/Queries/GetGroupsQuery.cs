/*
 * Lists MIS groups filtered by active and inactive flags, using group and group-type XML held in
 * the shared SymetroDataCache. The cache is reloaded from the gateway when its policy is
 * RefreshCache or when the groups XML or parsed group types are missing. Each Group element is
 * joined to its BaseGroupType on BaseGroupTypeID. The result is a deferred LINQ query, so it reads
 * the cached documents only when enumerated.
 */
namespace Talvenia.MIS.Queries
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using MIS.SyncGateway;

    public class GetGroupsQuery : IDefineASIMSQuery<IEnumerable<Group>>
    {
        private readonly GroupTypes groupsToGet;

        public GetGroupsQuery(GroupTypes groupsToGet)
        {
            this.groupsToGet = groupsToGet;
        }

        public IEnumerable<Group> Execute()
        {
            var groupsFilter = new List<string>();
            
            // These are flag checks: with both flags set the filter holds "A" and "I", and with
            // neither it is empty, so no groups come back.
            if ((groupsToGet & GroupTypes.Active) == GroupTypes.Active)
            {
                groupsFilter.Add("A");
            }

            if ((groupsToGet & GroupTypes.Inactive) == GroupTypes.Inactive)
            {
                groupsFilter.Add("I");
            }

            if (SymetroDataCache.Current.CachePolicyPolicy == SymetroDataCachePolicy.RefreshCache 
                || string.IsNullOrEmpty(SymetroDataCache.Current.XmlGroups)
                || SymetroDataCache.Current.XGroupTypes == null)
            {
                // Raw XML and parsed XDocuments are stored together so that later queries can
                // reuse both.
                SymetroDataCache.Current.XmlGroups = SymetroGateway.DataInterface.GetGroups();
                SymetroDataCache.Current.XmlGroupTypes = SymetroGateway.DataInterface.GetGroupTypes();

                SymetroDataCache.Current.XGroups = SymetroDataCache.Current.XmlGroups.ToXDocument();
                SymetroDataCache.Current.XGroupTypes = SymetroDataCache.Current.XmlGroupTypes.ToXDocument();
            }

            // Every Group must have IsActive, BaseGroupTypeID, Description and BaseGroupID, and
            // every BaseGroupType must have BaseGroupTypeID and Code, otherwise reading Value
            // throws. A group with no matching type is dropped, and one matching two types appears
            // twice.
            var data = from g in SymetroDataCache.Current.XGroups.Descendants("Group").Where(q => groupsFilter.Contains(q.Element("IsActive").Value))
                       join gt in SymetroDataCache.Current.XGroupTypes.Descendants("BaseGroupType") on g.Element("BaseGroupTypeID").Value equals gt.Element("BaseGroupTypeID").Value
                       select new Group { GroupName = string.Format("MIS: {0} - {1}", gt.Element("Code").Value, g.Element("Description").Value), MisID = g.Element("BaseGroupID").Value };

            return data;
        }
    }
}
