/*
 * History log entry: optional timestamp, detail text, and a separator defaulting to a hyphen.
 */
using System;

namespace ZalroLia.Models.Reporting
{
    public class CompromiseActionHistoryEventLogItem
    {
        public DateTime? Timestamp { get; set; }
        public string Details { get; set; }
        public string Separator { get; set; } = "-";
    }
}
