/*
 * Serves as the importer's log, combining coloured console output, status callbacks, per-type
 * import statistics and forwarding to the shared ScLog error-handling writer. One static lock
 * serialises console writes and status callbacks across every Log instance. Once
 * StatusUpdatesCancelled has run, SetStatus still writes to the info log but no longer calls the
 * callback. Statistics are kept per Type in a concurrent dictionary and read back as a snapshot
 * list.
 */
namespace Talvenia.MIS.Importer
{
    using System;
    using System.Collections.Concurrent;

    using ScLog = Talvenia.General.ErrorHandling;

    using System.Collections.Generic;
    using System.Linq;

    public class Log : ILog
    {
        /// <summary>
        /// Static, so every instance shares it and one thread cannot change the console colour
        /// between another thread's set and reset.
        /// </summary>
        private static readonly object LogLock = new object();
        private readonly Action<string> _setStatusAction;
        private readonly ConcurrentDictionary<Type, ImportAreaStatistics> importAreaStatistics;
        /// <summary>
        /// Read and written only inside LogLock.
        /// </summary>
        private bool statusUpdatesCancelled;

        public Log(Action<string> setStatusAction)
        {
            _setStatusAction = setStatusAction;
            importAreaStatistics = new ConcurrentDictionary<Type, ImportAreaStatistics>();
        }

        public void WriteImportStatistic(Type type, Action<ImportAreaStatistics> statisticAction)
        {
            // GetOrAdd builds a new statistics object on every call, but only the first one stored
            // for a type is kept and passed to the action. The action runs outside any lock.
            var statForType = importAreaStatistics.GetOrAdd(type, new ImportAreaStatistics(type));
            statisticAction(statForType);
        }

        public List<ImportAreaStatistics> GetImportAreaStatistics()
        {
            // Returns a snapshot copy whose order the dictionary does not guarantee.
            return importAreaStatistics.Values.ToList();
        }

        public void Write(ConsoleColor color, string text, params object[] args)
        {
            lock (LogLock)
            {
                Console.ForegroundColor = color;
                // Text is always treated as a composite format string, even with no args, so
                // literal braces must be doubled.
                Console.WriteLine(text, args);
                Console.ResetColor();
            }
        }

        public void DarkGrey(string text, params object[] args)
        {
            Write(ConsoleColor.DarkGray, text, args);
        }

        public void Yellow(string text, params object[] args)
        {
            Write(ConsoleColor.Yellow, text, args);
        }

        public void Red(string text, params object[] args)
        {
            Write(ConsoleColor.Red, text, args);
        }

        public void Green(string text, params object[] args)
        {
            Write(ConsoleColor.Green, text, args);
        }

        public void Purple(string text, params object[] args)
        {
            Write(ConsoleColor.DarkMagenta, text, args);
        }
        
        public void StatusUpdatesCancelled()
        {
            lock (LogLock)
            {
                // if we disconnect while the app is shutting down, don't bother updating the status on the parent window.
                statusUpdatesCancelled = true;
            }
        }

        public void SetStatus(string status)
        {
            // Written before the lock and before the cancellation check, so every status reaches
            // the info log.
            ScLogInfo("Status update: " + status);

            lock(LogLock)
            {
                // Checking the flag and calling the callback under the same lock means no callback
                // can start after StatusUpdatesCancelled returns. A null callback is allowed.
                if (statusUpdatesCancelled == false && _setStatusAction != null)
                {
                    _setStatusAction(status);
                }   
            }
        }

        public void ScLogInfo(string msg)
        {
            ScLog.fWriteInfoLog(msg);            
        }

        public void ScExtendedLogInfo(string msg)
        {
            // Skips logging unless the current SymetroToTalvenia instance has extended logging on.
            if (!SymetroToTalvenia.Current.ExtendedLogging)
            {
                return;
            }

            ScLog.fWriteInfoLog(msg); 
        }

        public void ScLogWarn(string msg)
        {
            ScLog.fWriteWarnLog(msg);
        }

        public void ScLogError(string msg)
        {
            ScLog.fWriteErrorLog(msg, null);
        }

        public void ScLogError(string msg, Exception ex)
        {
            // Writes the message and then the exception's full ToString text as two separate error
            // entries.
            ScLog.fWriteErrorLog(msg, null);
            ScLog.fWriteErrorLog(ex.ToString(), null);
        }

        public void ScLogStackTrace(string msg, bool writeAudit = false)
        {
            ScLog.WriteErrorAudit(writeAudit, msg);
        }

        public byte[] GetScLogFile(bool compress = false)
        {
            var logFile = ScLog.GetLogFile(compress);

            return logFile;
        }
    }
}
