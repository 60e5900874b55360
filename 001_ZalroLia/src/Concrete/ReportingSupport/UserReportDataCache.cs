/*
 * Keeps a single-file report database in the local cache folder and runs all SQL against it
 * through one connection context held in `context`. Open creates the schema on a new file, and it
 * deletes and rebuilds the file empty when the stored Metadata version differs from
 * UserReportDbSchema.CurrentDbVersion. The Execute methods open the database on first use, run the
 * statement inside TimeQueryExecution, then pass the SQL and elapsed time to LogSqlExecution.
 * LogSqlExecution writes a debug line with parameter values filled in and raises
 * SqlQueryExecuting. The lifecycle, transaction and Execute methods lock syncObj, and at most one
 * transaction exists at a time: BeginTransaction must come before CommitTransaction or
 * RollbackTransaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

using Autofac;

using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Helpers;
using ZalroLia.Models.Reporting;

using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Database.Connection;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Constants;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.Local.Database.Connection;

namespace ZalroLia.Concrete.ReportingSupport
{
    /// <summary>
    /// Owns at most one open IDbConnectionContext and one IDbTransaction at a time. Disposing or
    /// finalizing the object ends in Close, which releases the database file.
    /// </summary>
    public class UserReportDataCache : IUserReportDataCache
    {
        #region Constructors & Destructors

        /// <summary>
        /// Nothing is opened here; the file is opened by Open or by the first Execute call.
        /// stopwatchFactory is invoked only once, so every query is timed with the same IStopwatch
        /// instance.
        /// </summary>
        public UserReportDataCache(Func<string, bool, IDbConnectionContext> contextFactory, IFileOperations fileOperations, ILoggerService logger, Func<IStopwatch> stopwatchFactory)
        {
            this.contextFactory = contextFactory;
            this.fileOperations = fileOperations;
            this.logger = logger;
            // This stopwatch is shared by all queries, so its Elapsed value is read right after
            // each timed action, while the lock is still held.
            this.stopwatch = stopwatchFactory.Invoke();
        }

        /// <summary>
        /// The finalizer reaches the same Close as Dispose(), because Dispose(bool) does not check
        /// its flag.
        /// </summary>
        ~UserReportDataCache()
        {
            this.Dispose(false);
        }

        #endregion Constructors & Destructors


        #region Constants

        /// <summary>
        /// Combined with LocalStorage.CacheFolder in GetCacheFilename to give the default value of
        /// Filename.
        /// </summary>
        private const string ActiveDirectoryUserDataCacheFile = "ReportCache.db";
        /// <summary>
        /// A file with this name in the cache folder is deleted on every Open, before the current
        /// database file is looked at.
        /// </summary>
        private const string OldCacheFile = "UserReportCache.dat";

        #endregion Constants


        #region Events & Delegates

        /// <summary>
        /// Raised after each statement that goes through LogSqlExecution, including statements run
        /// inside a transaction when the debug log line is skipped. Schema DDL and the Metadata
        /// version query run directly on the context, so they do not raise it.
        /// </summary>
        public event EventHandler<SqlStatementEventArgs> SqlQueryExecuting;

        #endregion Events & Delegates


        #region Methods

        /// <summary>
        /// The finalizer is suppressed before Close runs. Close only nulls the context, so the same
        /// instance can still be opened again later.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// Close runs before the delete so the context no longer holds the file. Open then finds no
        /// file and builds a fresh, empty schema. Calling Close and Open inside this lock is
        /// allowed because C# locks are re-entrant on the same thread.
        /// </summary>
        public void DropAndRecreate()
        {
            lock (syncObj)
            {
                Close();
                this.fileOperations.DeleteFile(Filename);
                Open();
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when a context already exists. Callers that only need
        /// the database to be open use EnsureOpen, which calls this only when `context` is null.
        /// </summary>
        public void Open()
        {
            lock (syncObj)
            {
                ThrowIfDatabaseOpen();
                // The folder must exist before the context factory is given a path inside it.
                EnsureCacheDirectoryExists();
                RemoveOldCacheFileIfExists();
                // File existence is recorded before OpenInternal. This way the choice between
                // creating and upgrading the schema reflects the file as it was found.
                var doesDbExist = this.fileOperations.FileExists(Filename);
                OpenInternal();
                // A new file gets the full DDL, including the Metadata row that holds the current
                // version. An existing file only has its version checked.
                if (!doesDbExist) CreateDbSchema();
                else UpgradeSchemaIfNeeded();
            }
        }

        /// <summary>
        /// Calling it again when already closed does nothing, thanks to the null-conditional calls.
        /// Setting `context` to null is what lets Open and EnsureOpen open the file again.
        /// </summary>
        public void Close()
        {
            lock (syncObj)
            {
                this.context?.Close();
                this.context?.Dispose();
                this.context = null;
            }
        }

        /// <summary>
        /// The check for an existing transaction runs before EnsureOpen. Because of this, a second
        /// BeginTransaction fails without opening anything. IsolationLevel.Unspecified leaves the
        /// isolation choice to the context.
        /// </summary>
        public void BeginTransaction()
        {
            lock (syncObj)
            {
                ThrowIfTransactionInProgress();
                EnsureOpen();
                // While this field is non-null, LogSqlExecution skips its debug log line.
                this.currentTransaction = this.context.CreateTransaction(IsolationLevel.Unspecified);
            }
        }

        public void CommitTransaction()
        {
            lock (syncObj)
            {
                // Throws InvalidOperationException unless BeginTransaction has set
                // currentTransaction.
                ThrowIfTransactionNotInProgress();
                try
                {
                    this.currentTransaction.Commit();
                }
                catch (Exception ex)
                {
                    // A failed commit is logged and rethrown to the caller; the transaction is
                    // still disposed and cleared.
                    this.logger.Error(LogEventCategory.Console, LogEventFunctionalArea.Data, ex, $"Failed to commit db transaction: {ex.Message}");
                    throw;
                }
                finally
                {
                    // The nested try/finally clears the field even if Dispose throws. After that,
                    // BeginTransaction passes its check again.
                    try { this.currentTransaction.Dispose(); }
                    finally { this.currentTransaction = null; }
                }
            }
        }

        /// <summary>
        /// Unlike CommitTransaction, a failed rollback does not reach the caller. The transaction
        /// is still disposed and cleared, so the caller can begin a new one.
        /// </summary>
        public void RollbackTransaction()
        {
            lock (syncObj)
            {
                // Throws InvalidOperationException when no transaction is in progress.
                ThrowIfTransactionNotInProgress();
                try
                {
                    this.currentTransaction.Rollback();
                }
                catch (Exception ex)
                {
                    // A failed rollback is logged and not rethrown.
                    this.logger.Error(LogEventCategory.Console, LogEventFunctionalArea.Data, ex, $"Failed to rollback db transaction: {ex.Message}");
                }
                finally
                {
                    // Same clean-up order as in CommitTransaction: dispose first, then clear the
                    // field even if Dispose throws.
                    try { this.currentTransaction.Dispose(); }
                    finally { this.currentTransaction = null; }
                }
            }
        }

        /// <summary>
        /// Returns the count the context reports for the statement. EnsureOpen runs inside the
        /// timed action, so a lazy open on the first call is included in the logged time.
        /// </summary>
        public int ExecuteNonQuery(string sqlQuery, DbParameterDataList parms)
        {
            lock (syncObj)
            {
                // Stays 0 only if the action throws. In that case the exception leaves the method
                // before logging, so this 0 is never returned.
                var result = 0;
                var executionTime = TimeQueryExecution(() =>
                {
                    EnsureOpen();
                    result = this.context.ExecuteNonQuery(sqlQuery, parms);
                });
                // Runs only when the statement succeeded; an exception from the action skips both
                // the log line and the event.
                LogSqlExecution(sqlQuery, executionTime, parms);
                return result;
            }
        }

        /// <summary>
        /// Same as the parameterised overload. The logged SQL is the raw text, because no
        /// parameters are substituted.
        /// </summary>
        public int ExecuteNonQuery(string sqlQuery)
        {
            lock (syncObj)
            {
                var result = 0;
                var executionTime = TimeQueryExecution(() =>
                {
                    EnsureOpen();
                    result = this.context.ExecuteNonQuery(sqlQuery);
                });
                LogSqlExecution(sqlQuery, executionTime);
                return result;
            }
        }

        /// <summary>
        /// Only the first row of the result reaches readerFunc, and any further rows are ignored.
        /// With no rows the method returns default(T), for example 0 for int or null for string.
        /// </summary>
        public T ExecuteScalar<T>(string sqlQuery, DbParameterDataList parms, Func<DataRow, T> readerFunc)
        {
            lock (syncObj)
            {
                var result = default(T);
                var executionTime = TimeQueryExecution(() =>
                {
                    EnsureOpen();
                    this.context.ExecuteQuery(sqlQuery, parms, data =>
                    {
                        // DataTable.Select() with no filter returns all rows. FirstOrDefault gives
                        // null for an empty result, which leaves `result` at its default.
                        var row = data.Select().FirstOrDefault();
                        if (row != null) result = readerFunc(row);
                    });
                });
                LogSqlExecution(sqlQuery, executionTime, parms);
                return result;
            }
        }

        /// <summary>
        /// Same first-row-only behaviour as the parameterised overload, without parameter
        /// substitution in the log.
        /// </summary>
        public T ExecuteScalar<T>(string sqlQuery, Func<DataRow, T> readerFunc)
        {
            lock (syncObj)
            {
                var result = default(T);
                var executionTime = TimeQueryExecution(() =>
                {
                    EnsureOpen();
                    this.context.ExecuteQuery(sqlQuery, data =>
                    {
                        var row = data.Select().FirstOrDefault();
                        if (row != null) result = readerFunc(row);
                    });
                });
                LogSqlExecution(sqlQuery, executionTime);
                return result;
            }
        }

        /// <summary>
        /// readerAction receives every row of the result along with the shared list. It may add
        /// zero, one or several items per row. The list is returned as IReadOnlyList, and an empty
        /// result gives an empty list rather than null.
        /// </summary>
        public IReadOnlyList<T> ExecuteQuery<T>(string sqlQuery, DbParameterDataList parms, Action<DataRow, List<T>> readerAction)
        {
            lock (syncObj)
            {
                var results = new List<T>();
                var executionTime = TimeQueryExecution(() =>
                {
                    EnsureOpen();
                    this.context.ExecuteQuery(sqlQuery, parms, data =>
                    {
                        // Rows are visited in the order Select() returns them, so items appear in
                        // that order unless readerAction does otherwise.
                        foreach (DataRow row in data.Select())
                        {
                            readerAction(row, results);
                        }
                    });
                });
                LogSqlExecution(sqlQuery, executionTime, parms);
                return results;
            }
        }

        /// <summary>
        /// Same as the parameterised overload; the log shows the SQL exactly as passed.
        /// </summary>
        public IReadOnlyList<T> ExecuteQuery<T>(string sqlQuery, Action<DataRow, List<T>> readerAction)
        {
            lock (syncObj)
            {
                var results = new List<T>();
                var executionTime = TimeQueryExecution(() =>
                {
                    EnsureOpen();
                    this.context.ExecuteQuery(sqlQuery, data =>
                    {
                        foreach (DataRow row in data.Select())
                        {
                            readerAction(row, results);
                        }
                    });
                });
                LogSqlExecution(sqlQuery, executionTime);
                return results;
            }
        }

        /// <summary>
        /// Unlike the Execute methods it does not open the database lazily: ThrowIfDatabaseNotOpen
        /// throws when `context` is null. The index names are fixed, so running it a second time on
        /// the same file hits names that already exist, and a plain CREATE INDEX rejects those.
        /// </summary>
        public void CreateIndexes()
        {
            // The whole script is built as one newline-joined string and sent in a single
            // ExecuteNonQuery call.
            var sqlQuery = GetIndexCreationDdl();
            var executionTime = TimeQueryExecution(() =>
            {
                ThrowIfDatabaseNotOpen();
                this.context.ExecuteNonQuery(sqlQuery);
            });
            // The event carries the full multi-statement index script as one statement.
            LogSqlExecution(sqlQuery, executionTime);
        }

        /// <summary>
        /// The action runs through the shared stopwatch, and its Elapsed is returned. If the action
        /// throws, the exception propagates out of here and the caller's LogSqlExecution is never
        /// reached.
        /// </summary>
        private TimeSpan TimeQueryExecution(Action action)
        {
            this.stopwatch.ExecuteTimed(action);
            return this.stopwatch.Elapsed;
        }

        /// <summary>
        /// Builds a readable copy of the SQL by replacing each ":Name" placeholder with its value.
        /// For example, "WHERE Username = :name" with name = "bob" becomes "WHERE Username =
        /// 'bob'". An int 5 becomes 5, and a null value becomes NULL. The original sqlQuery is
        /// still passed to the event next to this filled-in copy.
        /// </summary>
        private void LogSqlExecution(string sqlQuery, TimeSpan executionTime, DbParameterDataList parms = null)
        {
            var populatedQuery = sqlQuery;
            if (parms != null) foreach (var parm in parms)
                {
                    // Only string values get single quotes. Any other value is written through
                    // ToString(), and a null Value is written as the literal NULL.
                    var parmValue = parm.Value as string;
                    if (parmValue != null) populatedQuery = populatedQuery.Replace($":{parm.Name}", $"'{parmValue}'");
                    else populatedQuery = populatedQuery.Replace($":{parm.Name}", parm.Value?.ToString() ?? "NULL");
                }
            // GetElapsedText formats the TimeSpan for the log line.
            var logMessage = $"EXECUTE SQL: {populatedQuery} completed in {executionTime.GetElapsedText()}";
            // Inside a transaction the debug line is skipped, but the event below is still raised
            // for every statement.
            if (currentTransaction == null) this.logger.Debug(LogEventCategory.Console, LogEventFunctionalArea.Data, logMessage);
            SqlQueryExecuting?.Invoke(this, new SqlStatementEventArgs(sqlQuery, populatedQuery, executionTime));
        }

        /// <summary>
        /// Opens the database on first use. Open takes syncObj again, which is allowed because the
        /// caller already holds the same re-entrant lock.
        /// </summary>
        private void EnsureOpen()
        {
            if (this.context == null) Open();
        }

        /// <summary>
        /// The folder comes from Filename, so a changed Filename also changes which directory gets
        /// created.
        /// </summary>
        private void EnsureCacheDirectoryExists()
        {
            // For the default Filename this is LocalStorage.CacheFolder.
            var folder = Path.GetDirectoryName(Filename);
            if (!this.fileOperations.DirectoryExists(folder))
            {
                this.fileOperations.CreateDirectory(folder);
            }
        }

        private void RemoveOldCacheFileIfExists()
        {
            // The old file is always looked for in the cache folder from GetCachePath, not in the
            // folder of Filename.
            var cacheFilename = GetOldCacheFilename();
            if (this.fileOperations.FileExists(cacheFilename)) this.fileOperations.TryDeleteFile(cacheFilename);
        }

        /// <summary>
        /// Runs the whole creation script as one multi-statement string, so the context must accept
        /// several statements in one call.
        /// </summary>
        private void CreateDbSchema()
        {
            ThrowIfDatabaseNotOpen();
            this.context.ExecuteNonQuery(GetDbSchemaCreationDdl());
        }

        private void UpgradeSchemaIfNeeded()
        {
            ThrowIfDatabaseNotOpen();
            // Reads the version stored in the Metadata row that CreateDbSchema inserts with Id 1.
            var version = this.context.ExecuteScalar<long>("SELECT Version FROM Metadata LIMIT 1");
            // Any other stored version, older or newer, deletes the whole cache file and rebuilds
            // an empty schema, so all cached rows are lost.
            if (version != UserReportDbSchema.CurrentDbVersion)
            {
                UpgradeDbSchemaDestructively();
            }
        }

        /// <summary>
        /// Called from Open while its lock is held. It uses OpenInternal rather than Open, so the
        /// directory, old-file and version steps do not run again, and the fresh file goes straight
        /// to CreateDbSchema.
        /// </summary>
        private void UpgradeDbSchemaDestructively()
        {
            ThrowIfDatabaseNotOpen();
            Close();
            // The close on the line above has to come first: the file is deleted only after the
            // context no longer holds it.
            this.fileOperations.DeleteFile(Filename);
            OpenInternal();
            CreateDbSchema();
        }

        /// <summary>
        /// This is the only place a context is created. The factory receives the current Filename
        /// and false, and the context is opened straight away.
        /// </summary>
        private void OpenInternal()
        {
            ThrowIfDatabaseOpen();
            this.context = this.contextFactory(Filename, false);
            this.context.Open();
        }


        /// <summary>
        /// Used where a method must not open the database itself, as in CreateIndexes and the
        /// schema helpers.
        /// </summary>
        private void ThrowIfDatabaseNotOpen()
        {
            if (this.context == null) throw new InvalidOperationException("Database is not open.");
        }

        /// <summary>
        /// Makes Open and OpenInternal throw rather than replace a context that is still open.
        /// </summary>
        private void ThrowIfDatabaseOpen()
        {
            if (this.context != null) throw new InvalidOperationException("Database is already open.");
        }

        /// <summary>
        /// Allows only one transaction at a time on this cache.
        /// </summary>
        private void ThrowIfTransactionInProgress()
        {
            if (this.currentTransaction != null) throw new InvalidOperationException("Transaction already in progress.");
        }

        /// <summary>
        /// Stops CommitTransaction and RollbackTransaction from working on a null transaction.
        /// </summary>
        private void ThrowIfTransactionNotInProgress()
        {
            if (this.currentTransaction == null) throw new InvalidOperationException("Transaction not in progress.");
        }

        private string GetDbSchemaCreationDdl()
        {
            var scriptLines = GetDbSchemaCreationDdlLines();
            // The lines are joined with "\n" into one script.
            return string.Join("\n", scriptLines);
        }

        /// <summary>
        /// Foreign-key checks are switched off while the three tables are created in one
        /// transaction, then switched back on. The Metadata row is inserted after the commit. Its
        /// Version is what UpgradeSchemaIfNeeded compares on the next Open.
        /// </summary>
        private IEnumerable<string> GetDbSchemaCreationDdlLines()
        {
            yield return "PRAGMA foreign_keys = off;";
            yield return "BEGIN TRANSACTION;";
            // In User, Username is the NOCASE primary key, so two names that differ only in letter
            // case conflict. NativeGuid is also unique, and the Data column must not be null. The
            // InReport columns are integer flags that default to 0.
            yield return $"CREATE TABLE " + $"User ({UserReportDbSchema.UserColumnNames.Username} TEXT COLLATE NOCASE UNIQUE ON CONFLICT FAIL NOT NULL ON CONFLICT FAIL PRIMARY KEY ON CONFLICT FAIL, {UserReportDbSchema.UserColumnNames.NativeGuid} TEXT COLLATE NOCASE UNIQUE ON CONFLICT FAIL NOT NULL ON CONFLICT FAIL, {UserReportDbSchema.UserColumnNames.FailedToCalcPwdGrouping} INTEGER DEFAULT 0, {UserReportDbSchema.UserColumnNames.EffectivePolicyName} TEXT COLLATE NOCASE DEFAULT NULL, {UserReportDbSchema.UserColumnNames.FirstName} TEXT COLLATE NOCASE, {UserReportDbSchema.UserColumnNames.LastName} TEXT COLLATE NOCASE, {UserReportDbSchema.UserColumnNames.PasswordMonitorStatusText} TEXT COLLATE NOCASE, {UserReportDbSchema.UserColumnNames.CredentialMonitorStatusText} TEXT COLLATE NOCASE, {UserReportDbSchema.UserColumnNames.StatusText} TEXT COLLATE NOCASE, {UserReportDbSchema.UserColumnNames.CompromiseType} INTEGER DEFAULT NULL, {UserReportDbSchema.UserColumnNames.CompromisedOn} TEXT DEFAULT NULL, {UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText} TEXT COLLATE NOCASE, {UserReportDbSchema.UserColumnNames.RemediationActionAppliedText} TEXT COLLATE NOCASE, {UserReportDbSchema.UserColumnNames.RemediationActionStatusText} TEXT COLLATE NOCASE, {UserReportDbSchema.UserColumnNames.Email} TEXT COLLATE NOCASE, {UserReportDbSchema.UserColumnNames.PwdGrouping} TEXT COLLATE NOCASE, {UserReportDbSchema.UserColumnNames.IsPrivilegedAccount} INTEGER DEFAULT 0, {UserReportDbSchema.UserColumnNames.InReportPolicyUsersAll} INTEGER DEFAULT 0, {UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithoutCachedCreds} INTEGER DEFAULT 0, {UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedPasswords} INTEGER DEFAULT 0, {UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedCredentials} INTEGER DEFAULT 0, {UserReportDbSchema.UserColumnNames.InReportCompromisedUsers} INTEGER DEFAULT 0, {UserReportDbSchema.UserColumnNames.InReportPermanentPasswordAllDomain} INTEGER DEFAULT 0, {UserReportDbSchema.UserColumnNames.InReportPermanentPasswordPolicy} INTEGER DEFAULT 0, {UserReportDbSchema.UserColumnNames.InReportNoPasswordAllDomain} INTEGER DEFAULT 0, {UserReportDbSchema.UserColumnNames.InReportNoPasswordPolicy} INTEGER DEFAULT 0, {UserReportDbSchema.UserColumnNames.InReportStalePasswordAllDomain} INTEGER DEFAULT 0, {UserReportDbSchema.UserColumnNames.InReportStalePasswordPolicy} INTEGER DEFAULT 0, {UserReportDbSchema.UserColumnNames.InReportProtectedUsers} INTEGER DEFAULT 0, {UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses} INTEGER DEFAULT 0, {UserReportDbSchema.UserColumnNames.Data} TEXT NOT NULL ON CONFLICT FAIL);";
            // One row per PwdGrouping value, also NOCASE, with a nullable UserCount.
            yield return $"CREATE TABLE SharedPassword_Groups ({UserReportDbSchema.SharedPasswordGroupsColumnNames.PwdGrouping} TEXT COLLATE NOCASE UNIQUE ON CONFLICT FAIL NOT NULL ON CONFLICT FAIL PRIMARY KEY ON CONFLICT FAIL, {UserReportDbSchema.SharedPasswordGroupsColumnNames.UserCount} INTEGER DEFAULT NULL);";
            // Holds the schema version, a build timestamp and a build-completed flag.
            yield return $"CREATE TABLE Metadata (Id INTEGER UNIQUE ON CONFLICT FAIL NOT NULL ON CONFLICT FAIL PRIMARY KEY ON CONFLICT FAIL, Version INTEGER NOT NULL ON CONFLICT FAIL, BuildTimestamp TEXT DEFAULT NULL, BuildCompleted INTEGER DEFAULT NULL);";
            yield return "COMMIT TRANSACTION;";
            yield return "PRAGMA foreign_keys = on;";
            // Id 1 and BuildCompleted 0 mark a fresh, unbuilt cache with the current schema
            // version.
            yield return "INSERT INTO Metadata (Id, Version, BuildTimestamp, BuildCompleted) " + $"VALUES (1, {UserReportDbSchema.CurrentDbVersion}, NULL, 0);";
        }

        private string GetIndexCreationDdl()
        {
            // Like the schema script, the index script is one newline-joined string.
            var scriptLines = GetIndexCreationDdlLines();
            return string.Join("\n", scriptLines);
        }

        /// <summary>
        /// Yields one SharedPassword_Groups index and 78 User indexes. userIdxCtr numbers the User
        /// indexes Index_User_1 to Index_User_78 in yield order, so inserting or moving an entry
        /// renumbers every index after it. The four format strings differ only in how many columns
        /// they list, from one to four.
        /// </summary>
        private IEnumerable<string> GetIndexCreationDdlLines()
        {
            // UserCount DESC, PwdGrouping matches an ordering of groups with the largest user
            // count first.
            yield return $"CREATE INDEX Index_SharedPassword_Groups_1 ON SharedPassword_Groups ({UserReportDbSchema.SharedPasswordGroupsColumnNames.UserCount} DESC, {UserReportDbSchema.SharedPasswordGroupsColumnNames.PwdGrouping});";
            int userIdxCtr = 1;
            const string userIdxFormat = "CREATE INDEX Index_User_{0} ON {1} ({2});";
            const string userIdxFormat2 = "CREATE INDEX Index_User_{0} ON {1} ({2}, {3});";
            const string userIdxFormat3 = "CREATE INDEX Index_User_{0} ON {1} ({2}, {3}, {4});";
            const string userIdxFormat4 = "CREATE INDEX Index_User_{0} ON {1} ({2}, {3}, {4}, {5});";
            // With the counter at 1 this yields "CREATE INDEX Index_User_1 ON User (…)" on the
            // NativeGuid column. The post-increment then leaves the counter at 2 for the next
            // line.
            yield return string.Format(userIdxFormat, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.NativeGuid);
            yield return string.Format(userIdxFormat2, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.PwdGrouping, UserReportDbSchema.UserColumnNames.Username);
            // From here on, each report flag column gets its own set of indexes led by that flag.
            // The set includes flag plus Username, flag plus EffectivePolicyName, first/last and
            // last/first name orders, and the status text columns. Username is the last key in
            // most of them.
            yield return string.Format(userIdxFormat2, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersAll, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersAll, UserReportDbSchema.UserColumnNames.EffectivePolicyName, UserReportDbSchema.UserColumnNames.Username );
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersAll, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersAll, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersAll, UserReportDbSchema.UserColumnNames.PasswordMonitorStatusText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersAll, UserReportDbSchema.UserColumnNames.CredentialMonitorStatusText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersAll, UserReportDbSchema.UserColumnNames.StatusText, UserReportDbSchema.UserColumnNames.Username);
            // This set repeats the pattern above for the compromised-credentials flag.
            yield return string.Format(userIdxFormat2, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedCredentials, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedCredentials, UserReportDbSchema.UserColumnNames.EffectivePolicyName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedCredentials, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedCredentials, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedCredentials, UserReportDbSchema.UserColumnNames.PasswordMonitorStatusText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedCredentials, UserReportDbSchema.UserColumnNames.CredentialMonitorStatusText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedCredentials, UserReportDbSchema.UserColumnNames.StatusText, UserReportDbSchema.UserColumnNames.Username);
            // This set repeats the pattern for the compromised-passwords flag.
            yield return string.Format(userIdxFormat2, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedPasswords, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedPasswords, UserReportDbSchema.UserColumnNames.EffectivePolicyName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedPasswords, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedPasswords, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedPasswords, UserReportDbSchema.UserColumnNames.PasswordMonitorStatusText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedPasswords, UserReportDbSchema.UserColumnNames.CredentialMonitorStatusText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedPasswords, UserReportDbSchema.UserColumnNames.StatusText, UserReportDbSchema.UserColumnNames.Username);
            // This set repeats the pattern for the without-cached-credentials flag.
            yield return string.Format(userIdxFormat2, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithoutCachedCreds, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithoutCachedCreds, UserReportDbSchema.UserColumnNames.EffectivePolicyName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithoutCachedCreds, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithoutCachedCreds, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithoutCachedCreds, UserReportDbSchema.UserColumnNames.PasswordMonitorStatusText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithoutCachedCreds, UserReportDbSchema.UserColumnNames.CredentialMonitorStatusText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithoutCachedCreds, UserReportDbSchema.UserColumnNames.StatusText, UserReportDbSchema.UserColumnNames.Username);
            // The compromised-users flag is combined with the remediation policy, action and
            // status columns, CompromisedOn and Email rather than the status text columns.
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportCompromisedUsers, UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportCompromisedUsers, UserReportDbSchema.UserColumnNames.CompromisedOn, UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportCompromisedUsers, UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText, UserReportDbSchema.UserColumnNames.CompromisedOn, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportCompromisedUsers, UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText, UserReportDbSchema.UserColumnNames.RemediationActionAppliedText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportCompromisedUsers, UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText, UserReportDbSchema.UserColumnNames.RemediationActionStatusText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat2, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportCompromisedUsers, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportCompromisedUsers, UserReportDbSchema.UserColumnNames.RemediationActionAppliedText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportCompromisedUsers, UserReportDbSchema.UserColumnNames.RemediationActionStatusText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportCompromisedUsers, UserReportDbSchema.UserColumnNames.Email, UserReportDbSchema.UserColumnNames.Username);
            // This is the only User index here that does not end with Username.
            yield return string.Format(userIdxFormat2, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportCompromisedUsers, UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText);
            // The no-password, permanent-password and stale-password flags each get Username, both
            // name orders and IsPrivilegedAccount. This is done in a policy variant and an
            // all-domain variant.
            yield return string.Format(userIdxFormat2, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportNoPasswordPolicy, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportNoPasswordPolicy, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportNoPasswordPolicy, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportNoPasswordPolicy, UserReportDbSchema.UserColumnNames.IsPrivilegedAccount, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat2, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportNoPasswordAllDomain, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportNoPasswordAllDomain, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportNoPasswordAllDomain, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportNoPasswordAllDomain, UserReportDbSchema.UserColumnNames.IsPrivilegedAccount, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat2, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPermanentPasswordPolicy, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPermanentPasswordPolicy, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPermanentPasswordPolicy, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPermanentPasswordPolicy, UserReportDbSchema.UserColumnNames.IsPrivilegedAccount, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat2, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPermanentPasswordAllDomain, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPermanentPasswordAllDomain, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPermanentPasswordAllDomain, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPermanentPasswordAllDomain, UserReportDbSchema.UserColumnNames.IsPrivilegedAccount, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat2, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportStalePasswordPolicy, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportStalePasswordPolicy, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportStalePasswordPolicy, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportStalePasswordPolicy, UserReportDbSchema.UserColumnNames.IsPrivilegedAccount, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat2, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportStalePasswordAllDomain, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportStalePasswordAllDomain, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportStalePasswordAllDomain, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportStalePasswordAllDomain, UserReportDbSchema.UserColumnNames.IsPrivilegedAccount, UserReportDbSchema.UserColumnNames.Username);
            // The protected-users flag follows the same pattern as the policy-user flags, with
            // EffectivePolicyName and the three status text columns.
            yield return string.Format(userIdxFormat2, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportProtectedUsers, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportProtectedUsers, UserReportDbSchema.UserColumnNames.EffectivePolicyName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportProtectedUsers, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportProtectedUsers, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportProtectedUsers, UserReportDbSchema.UserColumnNames.PasswordMonitorStatusText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportProtectedUsers, UserReportDbSchema.UserColumnNames.CredentialMonitorStatusText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportProtectedUsers, UserReportDbSchema.UserColumnNames.StatusText, UserReportDbSchema.UserColumnNames.Username);
            // The insufficient-licenses flag gets the same seven indexes as the protected-users
            // flag. These are the last numbers in the sequence.
            yield return string.Format(userIdxFormat2,userIdxCtr++,  "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses, UserReportDbSchema.UserColumnNames.EffectivePolicyName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat4, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses, UserReportDbSchema.UserColumnNames.LastName, UserReportDbSchema.UserColumnNames.FirstName, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses, UserReportDbSchema.UserColumnNames.PasswordMonitorStatusText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses, UserReportDbSchema.UserColumnNames.CredentialMonitorStatusText, UserReportDbSchema.UserColumnNames.Username);
            yield return string.Format(userIdxFormat3, userIdxCtr++, "User", UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses, UserReportDbSchema.UserColumnNames.StatusText, UserReportDbSchema.UserColumnNames.Username);
        }

        /// <summary>
        /// Used only for the initial value of Filename.
        /// </summary>
        private static string GetCacheFilename()
        {
            return Path.Combine(GetCachePath(), ActiveDirectoryUserDataCacheFile);
        }

        /// <summary>
        /// Built from the cache folder, independent of Filename.
        /// </summary>
        private static string GetOldCacheFilename()
        {
            return Path.Combine(GetCachePath(), OldCacheFile);
        }

        private static string GetCachePath()
        {
            // Both the current and the old file names are resolved under this folder.
            return LocalStorage.CacheFolder;
        }

        /// <summary>
        /// The disposing flag is not checked: Dispose() and the finalizer both just call Close.
        /// </summary>
        private void Dispose(bool disposing)
        {
            Close();
        }

        #endregion Methods


        #region 'Properties'

        /// <summary>
        /// Every path-based step (directory creation, existence check, deletion and the factory
        /// call) reads this property when it runs, so a new value takes effect on the next Open or
        /// DropAndRecreate.
        /// </summary>
        public string Filename { get; set; } = GetCacheFilename();

        #endregion 'Properties'


        #region Fields

        /// <summary>
        /// Called by OpenInternal with the file path and false to produce a new connection context.
        /// </summary>
        private readonly Func<string, bool, IDbConnectionContext> contextFactory;
        private readonly IFileOperations fileOperations;
        private readonly ILoggerService logger;
        /// <summary>
        /// All locked methods share this one object, so Open, Close, transactions and queries never
        /// overlap between threads.
        /// </summary>
        private readonly object syncObj = new object();
        /// <summary>
        /// This single instance is created once in the constructor and used for every timed
        /// statement.
        /// </summary>
        private readonly IStopwatch stopwatch;

        /// <summary>
        /// When null, the database is closed; EnsureOpen and the guards test this field.
        /// </summary>
        private IDbConnectionContext context;
        /// <summary>
        /// When non-null, a transaction is in progress. This blocks a second BeginTransaction and
        /// turns off the debug log in LogSqlExecution.
        /// </summary>
        private IDbTransaction currentTransaction;

        #endregion Fields
    }
}
