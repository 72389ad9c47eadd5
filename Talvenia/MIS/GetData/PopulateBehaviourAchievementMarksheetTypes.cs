using System.Collections.Generic;
using Talvenia.Entities;

namespace Talvenia.MIS.GetData
{
    /// <summary>
    /// The marksheet, behaviour type and achievement type lists that online reporting can be set to
    /// read, from SYMETRO at symetroPath with the given SYMETRO login. An empty list when SYMETRO has none.
    /// </summary>
    public static class PopulateBehaviourAchievementMarksheetTypes
    {
        public static IEnumerable<MarksheetSummary> PopulateMarksheets(string symetroPath, string username, string password)
        {
            return XmlToList.ToMarksheetSummaries(LogIn(symetroPath, username, password).GetMarksheetSummaries()) ?? new List<MarksheetSummary>();
        }

        public static IEnumerable<BehaviourType> PopulateBehaviourTypes(string symetroPath, string username, string password)
        {
            return XmlToList.ToBehaviourTypes(LogIn(symetroPath, username, password).GetBehaviourTypes()) ?? new List<BehaviourType>();
        }

        public static IEnumerable<AchievementType> PopulateAchievementTypes(string symetroPath, string username, string password)
        {
            return XmlToList.ToAchievementTypes(LogIn(symetroPath, username, password).GetAchievementTypes()) ?? new List<AchievementType>();
        }

        private static SYMETRODataInterface LogIn(string symetroPath, string username, string password)
        {
            SymetroGateway.Initialise(symetroPath);
            SymetroGateway.DataInterface.Login(username, password, null);
            return SymetroGateway.DataInterface;
        }
    }
}
