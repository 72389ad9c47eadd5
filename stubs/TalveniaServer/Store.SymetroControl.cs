using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BravoNix.Entities;
using Talvenia.Messages;

namespace TalveniaServer
{
    /// <summary>
    /// Part of the Talvenia server stand-in's store for the SymetroControl service: the school members a plug-in
    /// message can go to (by SYMETRO person id, from the seed's symetroMember elements) and the messages inserted.
    /// </summary>
    public partial class Store
    {
        private List<SymetroMember> symetroMembers;
        public List<InsertedMessage> InsertedMessages = new List<InsertedMessage>();

        public List<SymetroMember> SymetroMembers
        {
            get
            {
                if (symetroMembers == null)
                    symetroMembers = Seed.Elements("symetroMember").Select(m => new SymetroMember
                    {
                        SchoolId = (int)m.Attribute("school"),
                        PersonID = (int)m.Attribute("personId"),
                        Role = (string)m.Attribute("role"),
                        Name = (string)m.Attribute("name"),
                    }).ToList();
                return symetroMembers;
            }
        }
    }

    public class SymetroMember
    {
        public int SchoolId;
        public int PersonID;
        /// <summary>student, contact or staff</summary>
        public string Role;
        public string Name;
    }

    public class InsertedMessage
    {
        public int MessageID;
        public int SchoolId;
        public string UserName;
        public DateTime Created;
        public Targets Targets;
        public int[] Recipients;
        public Devices Devices;
        public string Subject;
        /// <summary>Null for a standard message (its body is written in Talvenia).</summary>
        public string Html;
        public bool Alert;
        /// <summary>The HTML's binary parts by name.</summary>
        public Dictionary<string, byte[]> HtmlBinarys = new Dictionary<string, byte[]>();
    }
}
