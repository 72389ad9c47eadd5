/*
 * Holds one student's identity and lazily loads, then caches, their SYMETRO student record and
 * their documents from the document server, both keyed by the MIS id parsed as an integer.
 */
using Talvenia.Messages;
using SYMETRO.Entities;
using SYMETRO.Processes;
using System;

namespace Talvenia.MIS.DocumentServer
{
    public class StudentDao
    {
        private readonly IDefineAProxyForTheDocumentServer documentServer;

        private Documents documents;
        private Student symetroStudentRecord;

        public StudentDao(IDefineAProxyForTheDocumentServer documentServer)
        {
            this.documentServer = documentServer;
        }

        public string Forename { get; set; }

        public string Surname { get; set; }

        public int SCMID { get; set; }

        public MISIdAndRoleForMessage MemberInfo { get; set; }

        public Student GetSymetroStudentRecord()
        {
            if (symetroStudentRecord != null)
            {
                return symetroStudentRecord;
            }

            // MemberInfo must be set and its MisID must be an integer string, or int.Parse throws;
            // the record is loaded as of the current time.
            var person = new Person(int.Parse(this.MemberInfo.MisID));
            var editStudentInformation = new EditStudentInformationReadOnly();
            editStudentInformation.Load(person, DateTime.Now);
            this.symetroStudentRecord = editStudentInformation.Student;

            return this.symetroStudentRecord;
        }

        public Documents GetDocuments()
        {
            if (this.documents != null)
            {
                return this.documents;
            }
            
            // Only the first call that gets a collection back reaches the document server; a null
            // result is not cached, so the next call asks again.
            this.documents = documentServer.GetByPersonId(int.Parse(this.MemberInfo.MisID));
            return this.documents;
        }
    }
}
