/*
 * Exception that pairs a message with the inner exception that caused it.
 */
using System;

namespace Talvenia.MIS.Importer
{
    public class ImportFailedException : System.Exception
    {
        public ImportFailedException(string message, Exception exception) : base(message, exception)
        {
        }
    }
}
