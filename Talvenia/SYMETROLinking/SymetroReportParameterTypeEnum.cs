/*
 * Kinds of report parameter, with Unknown last at the value 3.
 */
namespace Talvenia.SYMETROLinking
{
    public enum SYMETROReportParameterTypeEnum
    {
        Date,
        DateRange,
        List,
        Unknown
    }
}
