/*
 * Event data for one executed SQL statement: the query, a separate debug form of it, and its
 * execution time.
 */
using System;

namespace ZalroLia.Models.Reporting
{
    public class SqlStatementEventArgs : EventArgs
    {
        public SqlStatementEventArgs(string query, string debugQuery, TimeSpan executionTime)
        {
            Query = query;
            DebugQuery = debugQuery;
            ExecutionTime = executionTime;
        }

        public string Query { get; }
        public string DebugQuery { get; }
        public TimeSpan ExecutionTime { get; }
    }
}
