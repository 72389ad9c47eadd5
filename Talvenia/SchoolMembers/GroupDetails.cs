using System;
using Talvenia.General;
using Talvenia.Connection;
using Talvenia.SchoolMembers;
using Talvenia.Entities;


namespace Talvenia.SchoolMembers
{
    /// <summary>
    /// Class for holding group details for a school, it's database id and it's list of group members
    /// </summary>

    [Serializable()]
    public class GroupDetails
    {
        private string _description;


        public string GroupMISID;
        public long GroupTalveniaID;
        public string GroupType;

        public bool DescriptionChanged = false;

        /// <summary>
        /// Every instance starts with its own empty member list, never null.
        /// </summary>
        public GroupMembers Members = new GroupMembers();

        /// <summary>
        /// New instances are flagged for insertion until the caller clears this.
        /// </summary>
        public bool NeedsAddingToDatabase = true;

        public GroupDetails()
        {
        }

        /// <summary>
        /// The stored description gets a prefix. Example: type "Year", description "7A" gives "MIS:
        /// Year - 7A" before clean-up.
        /// </summary>
        public GroupDetails(string description, string groupMISID, string groupType)
        {
            Description = "MIS: " + groupType + " - " + description;
            GroupMISID = groupMISID;
            GroupType = groupType;
        }

        public string Description
        {
            get
            {
                return _description;
            }
            // All input passes through StringHandling.CleanUpInput, including the prefixed text
            // set by the constructor.
            set
            {
                _description = StringHandling.CleanUpInput(value);
            }
        }

    }


}
