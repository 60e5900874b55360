/*
 * Abstracts a disposable SQL cache file for user reports. Callers set Filename and open it,
 * optionally wrap work in a transaction, then run non-query, scalar and row-mapping queries. Each
 * query kind has an overload with a parameter list and one without. SqlQueryExecuting lets
 * observers see each statement before it runs.
 */
using System;
using System.Collections.Generic;
using GarsaviaSharedCode.Models.DataStorage.Local.Database.Connection;
using ZalroLia.Models.Reporting;
using System.Data;

namespace ZalroLia.Abstract.ReportingSupport
{
	public interface IUserReportDataCache : IDisposable
	{
        /// <summary>
        /// Fired before each individual SQL query is executed encapsulating the SQL query about to be executed.
        /// </summary>
        event EventHandler<SqlStatementEventArgs> SqlQueryExecuting;

        string Filename { get; set; }

        /// <summary>
        /// Resets the cache store so a build can start from empty tables.
        /// </summary>
        void DropAndRecreate();

        void Open();
        void Close();

        void BeginTransaction();
        void CommitTransaction();
        void RollbackTransaction();

        int ExecuteNonQuery(string sqlQuery, DbParameterDataList parms);
        int ExecuteNonQuery(string sqlQuery);

        /// <summary>
        /// readerFunc turns a single DataRow into the scalar result of type T.
        /// </summary>
        T ExecuteScalar<T>(string sqlQuery, DbParameterDataList parms, Func<DataRow, T> readerFunc);
        T ExecuteScalar<T>(string sqlQuery, Func<DataRow, T> readerFunc);

        /// <summary>
        /// readerAction is given each DataRow together with the result list, so it can append zero,
        /// one or several items per row.
        /// </summary>
        IReadOnlyList<T> ExecuteQuery<T>(string sqlQuery, DbParameterDataList parms, Action<DataRow, List<T>> readerAction);
        IReadOnlyList<T> ExecuteQuery<T>(string sqlQuery, Action<DataRow, List<T>> readerAction);
        
        void CreateIndexes();
    }
}
