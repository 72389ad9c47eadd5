using System.Collections.Generic;
using System.Linq;

namespace Talvenia.MIS.Queries
{
    /// <summary>
    /// Gets the SYMETRO person ids of the students on roll today.
    /// </summary>
    public class GetOnRollStudentIDsQuery : IDefineASIMSQuery<IList<int>>
    {
        public IList<int> Execute()
        {
            return new GetMembersQuery(MemberTypes.Students, null).Execute().Select(m => int.Parse(m.MisID)).ToList();
        }
    }
}
