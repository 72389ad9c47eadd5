/*
 * Holds two address lists, postal addresses and their links to people, both created empty so
 * callers can add items without null checks.
 */
using System.Collections.Generic;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Entities
{
    public class MisAddress
    {
        public List<PostalAddress> PostalAddress { get; set; }
        public List<PostalAddressPersonDetail> PostalAddressRelationship { get; set; }

        public MisAddress()
        {
            PostalAddress = new List<PostalAddress>();
            PostalAddressRelationship = new List<PostalAddressPersonDetail>();
        }
    }
}
