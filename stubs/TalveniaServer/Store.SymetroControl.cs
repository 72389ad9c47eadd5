using System;
using System.Collections.Generic;
using BravoNix.Entities;
using Talvenia.Messages;

namespace TalveniaServer
{
    /// <summary>
    /// Part of the Talvenia server stand-in's store for the SymetroControl service: the messages inserted (the school
    /// members a plug-in message can go to are the SyncGateway's Member records, by MIS id = SYMETRO person id).
    /// </summary>
    public partial class Store
    {
        public List<InsertedMessage> InsertedMessages = new List<InsertedMessage>();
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
