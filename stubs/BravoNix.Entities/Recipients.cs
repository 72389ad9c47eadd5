// Stands in for SYMETRO's plug-in host contract (BravoNix.Entities.Recipients, HtmlBinarys).
using System.Collections.Generic;
using System.Linq;

namespace BravoNix.Entities
{
    /// <summary>
    /// The SYMETRO person ids the host's user picked as a message's recipients.
    /// </summary>
    public class Recipients : List<int>
    {
        public object[] ToObjectArray()
        {
            return this.Cast<object>().ToArray();
        }
    }

    /// <summary>
    /// The binary parts (images) an HTML message refers to, by name.
    /// </summary>
    public class HtmlBinarys : Dictionary<string, byte[]>
    {
        /// <summary>
        /// One object[] {name, bytes} per part.
        /// </summary>
        public object[] ToObjectArray()
        {
            return this.Select(part => (object)new object[] { part.Key, part.Value }).ToArray();
        }
    }
}
