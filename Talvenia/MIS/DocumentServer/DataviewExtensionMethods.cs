using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Talvenia.SchoolMembers;

namespace Talvenia.MIS.DocumentServer
{
    public static class DataviewExtensionMethods
    {
        /// <summary>
        /// The students among a message's recipients (rows with SchoolMemberID, Forename, Surname and RoleID), each
        /// reading its documents from the given document server.
        /// </summary>
        public static List<StudentDao> GetListOfStudents(this DataView recipients, IDefineAProxyForTheDocumentServer documentServer)
        {
            return recipients.Cast<DataRowView>()
                .Where(recipient => Convert.ToInt32(recipient["RoleID"]) == (int)RoleTypeEnum.Student)
                .Select(recipient => new StudentDao(documentServer)
                {
                    SCMID = Convert.ToInt32(recipient["SchoolMemberID"]),
                    Forename = Convert.ToString(recipient["Forename"]),
                    Surname = Convert.ToString(recipient["Surname"])
                })
                .ToList();
        }
    }
}
