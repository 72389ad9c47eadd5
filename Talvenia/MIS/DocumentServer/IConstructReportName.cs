/*
 * Declares building a report name from a StudentDao, a base name and a legal-name flag.
 */
namespace Talvenia.MIS.DocumentServer
{
    public interface IConstructReportName
    {
        string GetReportName(StudentDao studentDao, string reportName, bool useLegalName);
    }
}
