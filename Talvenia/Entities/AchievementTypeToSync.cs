/*
 * Serializable holder for one achievement code string, with no behaviour.
 */
using System;

namespace Talvenia.Entities
{
    [Serializable]
    public class AchievementTypeToSync
    {
        public string AchievementCode { get; set; }

    }
}
