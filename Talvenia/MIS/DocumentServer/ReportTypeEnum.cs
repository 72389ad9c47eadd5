/*
 * Two report kinds; implicit values start at zero, so order matters.
 */
namespace Talvenia.MIS.DocumentServer
{
	public enum ReportTypeEnum
	{
		AmIndividualReport,
		ProfileDocument
	}
}
