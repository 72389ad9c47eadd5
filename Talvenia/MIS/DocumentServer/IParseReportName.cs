/*
 * Declares turning a report summary and a StudentDao into a report-name string.
 */
namespace Talvenia.MIS.DocumentServer
{
    public interface IParseReportName
    {
        string Parse(string reportSummary, StudentDao studentDao);
    }
}
