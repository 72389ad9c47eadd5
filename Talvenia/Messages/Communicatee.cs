/*
 * Serializable record of a message recipient, identified by user ID, with forename, surname and a
 * list of linked students.
 */
using System;
using System.Collections.Generic;

namespace Talvenia.Messages
{
    [Serializable]
    public class Communicatee
    {
        public String MISID { get; set; }

        public long UserID { get; set; }

        public String ForeName { get; set; }

        public String Surname { get; set; }

        public string FullName
        {
            // Joins the names with a single space; a null part adds nothing to the concatenation.
            get { return ForeName + " " + Surname; }
        }

        public List<CommunicateeStudent> Students { get; set; }
    }
}
