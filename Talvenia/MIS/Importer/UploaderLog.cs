/*
 * Records whether an upload raised an exception.
 */
namespace Talvenia.MIS.Importer
{
    public class UploaderLog
    {
        public bool UploadThrewException { get; set; }
    }
}
