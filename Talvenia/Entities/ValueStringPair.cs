using System;

namespace Talvenia.Entities
{
    /// <summary>
    /// Class used for holding string and associated long identifier.
    /// </summary>
    public class ValueStringPair
    {
        /// <summary>
        /// Name with its long identifier, for example as a display pair.
        /// </summary>
        public string Name { get; set; }
        public long Index { get; set; }
    }
}
