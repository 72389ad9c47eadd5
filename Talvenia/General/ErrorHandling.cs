using System;
using System.IO;
using System.Text;

namespace Talvenia.General
{
    /// <summary>
    /// The program's log: errors, warnings, information and audit lines go to one log file
    /// (Talvenia.log in the user's local application data folder), which GetLogFile hands back
    /// (gzip-compressed when asked) for upload.
    /// </summary>
    public partial class ErrorHandling
    {
        private static readonly object logLock = new object();

        private static string LogFilePath
        {
            get { return Path.Combine(SystemRes.UserProfileDirectoryPath, "Talvenia.log"); }
        }

        public static void fWriteErrorLog(string message)
        {
            WriteLine("ERROR", message);
        }

        /// <summary>
        /// The source, when given, is named after the message.
        /// </summary>
        public static void fWriteErrorLog(string message, object source)
        {
            WriteLine("ERROR", source == null ? message : message + " (" + source.GetType().Name + ")");
        }

        public static void fWriteInfoLog(string message)
        {
            WriteLine("INFO", message);
        }

        public static void fWriteWarnLog(string message)
        {
            WriteLine("WARN", message);
        }

        /// <summary>
        /// Writes the line to the log only when writeAudit is set.
        /// </summary>
        public static void WriteErrorAudit(bool writeAudit, string message)
        {
            if (writeAudit)
                WriteLine("AUDIT", message);
        }

        /// <summary>
        /// The log file's bytes (empty when there is no log yet), gzip-compressed when compress is set.
        /// </summary>
        public static byte[] GetLogFile(bool compress)
        {
            byte[] contents = new byte[0];
            lock (logLock)
            {
                if (File.Exists(LogFilePath))
                {
                    using (FileStream stream = new FileStream(LogFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (MemoryStream memory = new MemoryStream())
                    {
                        stream.CopyTo(memory);
                        contents = memory.ToArray();
                    }
                }
            }
            return compress ? Talvenia.Compression.Routines.Compress(contents) : contents;
        }

        private static void WriteLine(string level, string message)
        {
            try
            {
                lock (logLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                    File.AppendAllText(LogFilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, level, message, Environment.NewLine), Encoding.UTF8);
                }
            }
            catch (IOException)
            {
                // A log that cannot be written must not stop the program.
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
