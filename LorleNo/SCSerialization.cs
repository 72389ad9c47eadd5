using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace LorleNo
{
    /// <summary>
    /// Turns a [Serializable] object (settings, collections, DTOs) into the string the Talvenia web services carry, and back.
    /// </summary>
    public class SCSerialization
    {
        public string Serialize(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public object Deserialize(string value)
        {
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(value)))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
