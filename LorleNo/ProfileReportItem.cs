/*
 * Data item holding only a name for profile report entries.
 */
namespace LorleNo
{
    public class ProfileReportItem
    {
        public string Name { get; set; }
    }
}
