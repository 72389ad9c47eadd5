/*
 * Declares the importer's logging contract. The coloured console writes, the log-file byte export
 * and the stack-trace call are marked obsolete, so using them raises compiler warnings. The
 * members not marked obsolete cover status text, info, warning and error messages, extended info,
 * and per-type import statistics.
 */
using Talvenia.General;
using System;
using System.Collections.Generic;

namespace Talvenia.MIS.Importer
{
    public interface ILog 
    {
        [Obsolete]
        void DarkGrey(string text, params object[] args);

        [Obsolete]
        void Green(string text, params object[] args);

        [Obsolete]
        void Purple(string text, params object[] args);

        [Obsolete]
        void Red(string text, params object[] args);

        [Obsolete]
        void Write(ConsoleColor color, string text, params object[] args);

        [Obsolete]
        void Yellow(string text, params object[] args);

        [Obsolete]
        byte[] GetScLogFile(bool compress = false);

        [Obsolete]
        void ScLogStackTrace(string msg, bool writeAudit = false);

        void StatusUpdatesCancelled();

        void SetStatus(string status);

        void ScLogInfo(string msg);

        void ScLogWarn(string msg);

        void ScLogError(string msg);

        void ScLogError(string msg, Exception ex);

        /// <summary>
        /// Statistics are keyed by Type, and the caller passes an action over ImportAreaStatistics
        /// rather than a finished value.
        /// </summary>
        void WriteImportStatistic(Type type, Action<ImportAreaStatistics> statisticAction);

        List<ImportAreaStatistics> GetImportAreaStatistics();

        void ScExtendedLogInfo(string msg);
    }
}
