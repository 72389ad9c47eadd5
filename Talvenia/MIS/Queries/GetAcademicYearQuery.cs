/*
 * Reads the academic year from the SYMETRO data interface as XML and returns the start and end of
 * the first AcademicYear element found under AcademicYears.
 */
using System.Linq;
using System.Xml.Linq;
using Talvenia.MIS.ExtensionMethods;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Queries
{
    public class GetAcademicYearQuery : IDefineASIMSQuery<AcademicYear>
    {
        public AcademicYear Execute()
        {
            var academicYearSymetro = SymetroGateway.DataInterface.GetAcademicYear();
            // First throws InvalidOperationException when the XML holds no AcademicYear element.
            var academicYear = academicYearSymetro
                    .ToXDocument()
                    .Descendants("AcademicYears")
                    .Descendants("AcademicYear")
                    .Select(item => new AcademicYear
                    {
                        Start = item.ToDateTime("Start"),
                        End = item.ToDateTime("End")
                    })
                    .First();

            return academicYear;
        }
    }
}
