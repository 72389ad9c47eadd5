using System;

namespace Talvenia.Entities
{
    /// <summary>
    /// A behaviour type as SYMETRO lists it; online reporting settings keep the chosen ones.
    /// </summary>
    [Serializable]
    public class BehaviourType
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
