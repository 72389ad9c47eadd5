/*
 * Declares fetching a Documents result for an integer person id.
 */
using SYMETRO.Entities;

namespace Talvenia.MIS.DocumentServer
{
    public interface IDefineAProxyForTheDocumentServer
    {
        Documents GetByPersonId(int personId);
    }
}
