using SYMETRO.Entities;
using SYMETRO.Processes;

namespace Talvenia.MIS.DocumentServer
{
    /// <summary>
    /// SYMETRO's document server: the documents linked to a person.
    /// </summary>
    public class DocumentServerProxy : IDefineAProxyForTheDocumentServer
    {
        public Documents GetByPersonId(int personId)
        {
            return DocumentManagement.GetDocuments(personId);
        }
    }
}
