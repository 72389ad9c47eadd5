using System;

namespace Talvenia.Entities
{
    /// <summary>
    /// An achievement type read from SYMETRO and chosen in the reporting settings.
    /// </summary>
    [Serializable]
    public class AchievementType
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
