namespace Talvenia.Entities
{
    /// <summary>
    /// An exam season as SYMETRO holds it; DefaultSeason marks the school's current default.
    /// </summary>
    public class MISExamSeason
    {
        public int SeasonID { get; set; }
        public string SeasonName { get; set; }
        public bool DefaultSeason { get; set; }
        public string SeasonCandidateGroupID { get; set; }
    }
}
