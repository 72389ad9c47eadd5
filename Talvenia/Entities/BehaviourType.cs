using System;

namespace Talvenia.Entities
{
    /// <summary>
    /// A behaviour type read from SYMETRO and chosen in the reporting settings.
    /// </summary>
    [Serializable]
    public class BehaviourType
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
