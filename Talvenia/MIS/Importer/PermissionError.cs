/*
 * Records one failure: the area it came from, when, and the exception.
 */
namespace Talvenia.MIS.Importer
{
    using System;

    public class PermissionError
    {
        public string Area { get; set; }

        public DateTime Occurred { get; set; }

        public Exception Exception { get; set; }
    }
}
