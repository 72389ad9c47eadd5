using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Talvenia.MIS.Entities;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Importer
{
    /// <summary>
    /// The state of one import run: the MIS data every area shares, the queue of sync actions the
    /// uploader consumes, and the run's result.
    /// </summary>
    public class ImportData
    {
        public ImportData()
        {
            SyncActions = new BlockingCollection<SyncAction>();
            Members = new List<Member>();
            SymetroSelectedMembers = new List<Member>();
            StudentContactDetails = new List<MemberContactDetail>();
            EmailAddresses = new List<MemberEmail>();
            TelephoneNumbers = new List<MemberPhone>();
            PostalAddressPersonDetails = new List<PostalAddressPersonDetail>();
        }

        public bool Success { get; set; }

        public bool HadPermissionError { get; set; }

        public bool Cancelled { get; set; }

        public string ImportResult { get; set; }

        public Exception ImportResultException { get; set; }

        public BlockingCollection<SyncAction> SyncActions { get; private set; }

        /// <summary>
        /// The selected members and the contacts read from the MIS.
        /// </summary>
        public List<Member> Members { get; set; }

        /// <summary>
        /// The members the settings select for import (students, staff, preadmissions).
        /// </summary>
        public List<Member> SymetroSelectedMembers { get; set; }

        public List<MemberContactDetail> StudentContactDetails { get; set; }

        public List<MemberEmail> EmailAddresses { get; set; }

        public List<MemberPhone> TelephoneNumbers { get; set; }

        public List<PostalAddressPersonDetail> PostalAddressPersonDetails { get; set; }
    }
}
