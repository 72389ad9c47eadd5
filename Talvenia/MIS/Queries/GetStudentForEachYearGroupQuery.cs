using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.Entities.DataSampler;

namespace Talvenia.MIS.Queries
{
    /// <summary>
    /// Picks one student on roll for each year group (the first by person id), for the data
    /// sampler.
    /// </summary>
    public class GetStudentForEachYearGroupQuery : IDefineASIMSQuery<IList<StudentYear>>
    {
        public IList<StudentYear> Execute()
        {
            return new GetMembersQuery(MemberTypes.Students, null).Execute()
                .GroupBy(m => m.Year)
                .OrderBy(g => g.Key)
                .Select(g => g.OrderBy(m => int.Parse(m.MisID)).First())
                .Select(m => new StudentYear { MisId = m.MisID, YearGroup = m.Year })
                .ToList();
        }
    }
}
