/*
 * Holds one usage record, copied field by field from one row of the usage log list's second table.
 */
using System;

namespace SYMETRO.Entities
{
    public class UsageLog
    {
        public int Id { get; set; }
        public DateTimeOffset DateTime { get; set; }
        public string ActivityType { get; set; }
        public string ActivityName { get; set; }
        public int UserId { get; set; }
        public int UserRoleCode { get; set; }
        public string AppName { get; set; }
        public string AppVersion { get; set; }
        /// <summary>
        /// Stored as the row's text, unparsed.
        /// </summary>
        public string CommandSize { get; set; }
        public string ExecutionDuration { get; set; }

    }
}
