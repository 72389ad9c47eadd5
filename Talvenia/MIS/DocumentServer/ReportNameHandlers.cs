namespace Talvenia.MIS.DocumentServer
{
    /// <summary>
    /// Assessment Manager individual reports are stored with the summary "report name - student name".
    /// </summary>
    public class AmIndividualReportNameHandler : IParseReportName, IConstructReportName
    {
        private const string Separator = " - ";

        public static string GetReportStartsWith(string reportName)
        {
            return reportName + Separator;
        }

        public string Parse(string reportSummary, StudentDao studentDao)
        {
            var end = (reportSummary ?? string.Empty).LastIndexOf(Separator);
            return end < 1 ? null : reportSummary.Substring(0, end);
        }

        public string GetReportName(StudentDao studentDao, string reportName, bool useLegalName)
        {
            return GetReportStartsWith(reportName) + StudentName(studentDao, useLegalName);
        }

        /// <summary>
        /// The legal name is SYMETRO's forename and surname; otherwise the name Talvenia holds.
        /// </summary>
        internal static string StudentName(StudentDao studentDao, bool useLegalName)
        {
            if (!useLegalName)
            {
                return studentDao.Forename + " " + studentDao.Surname;
            }

            var student = studentDao.GetSymetroStudentRecord();
            return student.Forename + " " + student.Surname;
        }
    }

    /// <summary>
    /// Profile documents are stored with the summary "student name - report name".
    /// </summary>
    public class ProfileDocumentNameHandler : IParseReportName, IConstructReportName
    {
        private const string Separator = " - ";

        public static string GetReportEndsWith(string reportName)
        {
            return Separator + reportName;
        }

        public string Parse(string reportSummary, StudentDao studentDao)
        {
            var start = (reportSummary ?? string.Empty).IndexOf(Separator);
            return start < 0 || start + Separator.Length >= reportSummary.Length ? null : reportSummary.Substring(start + Separator.Length);
        }

        public string GetReportName(StudentDao studentDao, string reportName, bool useLegalName)
        {
            return AmIndividualReportNameHandler.StudentName(studentDao, useLegalName) + GetReportEndsWith(reportName);
        }
    }
}
