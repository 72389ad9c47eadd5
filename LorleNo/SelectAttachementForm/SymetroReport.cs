using Talvenia.MIS.DocumentServer;

namespace LorleNo.SelectAttachementForm
{
    /// <summary>
    /// A student's report from SYMETRO's document server: the name it is attached under and its bytes (null when the
    /// student has no such report).
    /// </summary>
    public class SymetroReport
    {
        public string Name { get; set; }
        public StudentDao Student { get; set; }
        public byte[] BinarySerialisedReport { get; set; }
    }
}
