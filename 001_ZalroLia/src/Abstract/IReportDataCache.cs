/*
 * Declares a contract for a report store named by Filename. It is opened and closed, takes user
 * rows inside begin, commit and rollback updates, and records when a build starts, completes or is
 * cancelled. It answers filtered counts and filtered, sorted pages of users, and raises an event
 * carrying each generated SQL statement.
 */
using System;
using System.Collections.Generic;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Local.Database;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Abstract
{
    public interface IReportDataCache : IDisposable
    {
        event EventHandler<SqlStatementEventArgs> SqlQueryGenerated;
        string Filename { get; set; }
        void Open();
        void Close();
        void BeginUpdate();
        void CommitUpdate();
        void RollbackUpdate();
        void BuildStarting();
        void InsertUser(ActiveDirectoryUser user);
        DateTime? GetLastBuildTimestamp();
        bool DidLastBuildComplete();
        void BuildCompleted();
        void BuildCancelled();

        int GetTotalUserCount(Action<DatabaseFilterBuilder> filterBuildAction);
        /// <summary>
        /// sortColumns maps column names to a bool per column. offset and count pick the slice of
        /// filtered rows to return.
        /// </summary>
        IReadOnlyList<ActiveDirectoryUser> GetPageOfUsers(Action<DatabaseFilterBuilder> filterBuildAction, IReadOnlyDictionary<string, bool> sortColumns, int offset, int count);
    }
}
