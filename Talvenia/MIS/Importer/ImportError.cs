/*
 * Records one import failure as two strings: action and error.
 */
namespace Talvenia.MIS.Importer
{
    public class ImportError
    {
        public string Action { get; set; }
        public string Error { get; set; }
    }
}
