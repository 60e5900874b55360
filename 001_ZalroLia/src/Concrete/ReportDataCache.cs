/*
 * Keeps a local database cache of Active Directory user records so a report can count, filter,
 * sort and page them without rebuilding the data each time. Open creates the cache directory and
 * deletes the legacy blob file. It then connects, and either creates the schema or checks the
 * stored version, deleting and recreating the file when the version differs. A rebuild runs
 * BuildStarting (clear users, mark incomplete), then InsertUser for each user, then BuildCompleted
 * or BuildCancelled, which stamp the single metadata row. Queries build their WHERE clause through
 * DatabaseFilterBuilder and read each user back from its JSON Data column. Every public instance
 * method runs under syncObj, directly or through Close, and most open the database lazily through
 * EnsureOpen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using ZalroLia.Abstract;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Database.Connection;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.Local.Database;
using GarsaviaSharedCode.Models.DataStorage.Local.Database.Connection;
using GarsaviaSharedCode.Models.EntitySearch;
using Newtonsoft.Json;

namespace ZalroLia.Concrete
{
    /// <summary>
    /// Holds one connection (context) and at most one explicit transaction (currentTransaction); a
    /// null context means closed and a null currentTransaction means no transaction is pending.
    /// </summary>
    public class ReportDataCache : IReportDataCache
    {
        private const string ActiveDirectoryUserDataCacheFile = @"ReportCache.db";

        // Past app used a raw file and serialized it as needed to build this report, nothing more should go in here.
        private const string OldCacheFile = @"UserReportCache.dat";
        /// <summary>
        /// Compared for exact equality with Metadata.Version on Open, so any change to this value
        /// makes every existing cache file be deleted and recreated on the next Open.
        /// </summary>
        private const long CurrentDbVersion = 1;

        /// <summary>
        /// Invoked only by OpenInternal, with Filename and false, to produce a new connection each
        /// time the database is opened or rebuilt.
        /// </summary>
        private readonly Func<string, bool, IDbConnectionContext> contextFactory;
        private readonly IFileOperations fileOperations;
        private readonly IDateTimeProvider dateTimeProvider;
        private readonly ILoggerService logger;
        /// <summary>
        /// Guards context and currentTransaction. C# lock is reentrant, so the nested locking in
        /// BuildStarting→BeginUpdate and EnsureOpen→Open on the same thread does not deadlock.
        /// </summary>
        private readonly object syncObj = new object();

        private IDbConnectionContext context;
        private IDbTransaction currentTransaction;

        /// <summary>
        /// Read whenever the database is opened, created or deleted, so assigning it takes effect
        /// on the next Open; its directory part is what EnsureCacheDirectoryExists creates.
        /// </summary>
        public string Filename { get; set; } = GetCacheFilename();

        /// <summary>
        /// Raised with the exact SQL text of the count and page queries just before they run; the
        /// parameter values are not included.
        /// </summary>
        public event EventHandler<SqlStatementEventArgs> SqlQueryGenerated;

        public ReportDataCache(Func<string, bool, IDbConnectionContext> contextFactory,
            IFileOperations fileOperations,
            IDateTimeProvider dateTimeProvider,
            ILoggerService logger)
        {
            this.contextFactory = contextFactory;
            this.fileOperations = fileOperations;
            this.dateTimeProvider = dateTimeProvider;
            this.logger = logger;
        }

        /// <summary>
        /// Closing is the whole of disposal, and it can be repeated because Close tolerates a null
        /// context.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        public void Open()
        {
            lock (syncObj)
            {
                // Open is not idempotent; callers that only need a connection go through
                // EnsureOpen instead.
                ThrowIfDatabaseOpen();

                // Don't make any assumptions about the DB loc on disk, create as needed
                EnsureCacheDirectoryExists();

                // Previous versions could drop a data blob to disk. Best to remove it since no one should need it at this point.
                RemoveOldCacheFileIfExists();

                // Existence is sampled before OpenInternal so the choice between upgrading and
                // creating the schema reflects the disk state before the connection is made.
                var cacheFileExists = fileOperations.FileExists(Filename);
                
                OpenInternal();

                if (cacheFileExists)
                {
                    UpgradeSchemaIfNeeded();
                }
                else
                {
                    CreateDbSchema();
                }
            }
        }

        /// <summary>
        /// Setting context to null is what lets EnsureOpen reopen the database later; calling this
        /// when already closed does nothing.
        /// </summary>
        public void Close()
        {
            lock (syncObj)
            {
                context?.Close();
                context?.Dispose();
                context = null;
            }
        }

        /// <summary>
        /// Only one transaction may be pending at a time; the database is opened lazily if needed.
        /// </summary>
        public void BeginUpdate()
        {
            lock (syncObj)
            {
                ThrowIfTransactionInProgress();
                
                EnsureOpen();

                currentTransaction = context.CreateTransaction();
            }
        }

        public void CommitUpdate()
        {
            lock (syncObj)
            {
                ThrowIfTransactionNotInProgress();

                // A commit failure is logged and rethrown, unlike RollbackUpdate, which only logs.
                try
                {
                    currentTransaction.Commit();
                }
                catch (Exception ex)
                {
                    logger.Error(LogEventCategory.Database, LogEventFunctionalArea.Database, ex,
                        $"Failed to commit db transaction: {ex.Message}");
                    throw;
                }
                finally
                {
                    // Always cleanup the transaction so we're in a safe state to continue on.
                    try
                    {
                        // The nested try/finally clears currentTransaction even if Dispose throws,
                        // so a later BeginUpdate is not blocked by a stale transaction.
                        currentTransaction.Dispose();
                    }
                    finally
                    {
                        currentTransaction = null;
                    }
                }
            }
        }

        public void RollbackUpdate()
        {
            lock (syncObj)
            {
                ThrowIfTransactionNotInProgress();

                try
                {
                    // Rollback errors are logged and swallowed, so callers already handling
                    // another exception are not interrupted by a second one.
                    currentTransaction.Rollback();
                }
                catch (Exception ex)
                {
                    logger.Error(LogEventCategory.Database, LogEventFunctionalArea.Database, ex,
                        $"Failed to rollback db transaction: {ex.Message}");
                }
                finally
                {
                    // Always cleanup the transaction so we're in a safe state to continue on.
                    try
                    {
                        currentTransaction.Dispose();
                    }
                    finally
                    {
                        currentTransaction = null;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the User table and marks the build incomplete in one transaction, so the cache
        /// never shows a cleared table alongside a "completed" flag. If BeginUpdate itself throws,
        /// the exception escapes before the try block.
        /// </summary>
        public void BuildStarting()
        {
            lock (syncObj)
            {
                BeginUpdate();

                try
                {
                    // Passing a null timestamp erases the previous BuildTimestamp, so
                    // GetLastBuildTimestamp returns null until BuildCompleted or BuildCancelled
                    // stamps a new time.
                    UpdateBuildMetadata(buildCompleted: false, null);
                    context.ExecuteNonQuery($"DELETE FROM {TableNames.User}");
                
                    CommitUpdate();
                }
                catch (Exception ex)
                {
                    logger.Error(LogEventCategory.Database, LogEventFunctionalArea.Database, ex,
                        $"Report cache error: {ex.Message}");

                    // CommitUpdate sets currentTransaction to null even when Commit throws, and
                    // RollbackUpdate would then throw "Transaction not in progress", so rollback
                    // is attempted only while a transaction is still pending.
                    if (currentTransaction != null)
                    {
                        RollbackUpdate();
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Starts no transaction of its own. A NativeGuid or Username that duplicates an existing
        /// row (compared case-insensitively) makes the insert fail through the UNIQUE ON CONFLICT
        /// FAIL constraints, and a null Username fails NOT NULL.
        /// </summary>
        public void InsertUser(ActiveDirectoryUser user)
        {
            lock (syncObj)
            {
                EnsureOpen();

                var parms = new DbParameterDataList();
                parms.Add(UserColumnNames.NativeGuid, user.NativeGuid);
                parms.Add(UserColumnNames.Username, user.Username);
                parms.Add(UserColumnNames.FirstName, user.FirstName);
                parms.Add(UserColumnNames.LastName, user.LastName);
                parms.Add(UserColumnNames.EffectivePolicyName, user.EffectivePolicyName);
                // Booleans are stored as 1 or 0, and CompromiseType is NULL when the user has no
                // CompromiseData.
                parms.Add(UserColumnNames.IsMonitored, user.IsMonitored() ? 1 : 0);
                parms.Add(UserColumnNames.IsCompromised, user.IsCompromised ? 1 : 0);
                parms.Add(UserColumnNames.CompromiseType, (int?)user.CompromiseData?.CompromiseType);
                parms.Add(UserColumnNames.PasswordMonitorStatusText, user.PasswordMonitorStatusText);
                parms.Add(UserColumnNames.CredentialMonitorStatusText, user.CredentialMonitorStatusText);
                parms.Add(UserColumnNames.CompromisedStatusText, user.CompromisedStatusText);
                // The whole object is serialized here and read back by GetPageOfUsers; the other
                // columns exist only for filtering, sorting and the indexes.
                parms.Add(UserColumnNames.Data, JsonConvert.SerializeObject(user));

                // Each parameter is referenced as ":" plus the same name used for its column, so
                // the names added to parms above must match these placeholders exactly.
                context.ExecuteNonQuery($"INSERT INTO {TableNames.User} ({UserColumnNames.NativeGuid}, {UserColumnNames.Username}, {UserColumnNames.FirstName}, {UserColumnNames.LastName}, {UserColumnNames.EffectivePolicyName}, {UserColumnNames.IsMonitored}, {UserColumnNames.IsCompromised}, {UserColumnNames.CompromiseType}, {UserColumnNames.PasswordMonitorStatusText}, {UserColumnNames.CredentialMonitorStatusText}, {UserColumnNames.CompromisedStatusText}, {UserColumnNames.Data}) " +
                                        $"VALUES (:{UserColumnNames.NativeGuid}, :{UserColumnNames.Username}, :{UserColumnNames.FirstName}, :{UserColumnNames.LastName}, :{UserColumnNames.EffectivePolicyName}, :{UserColumnNames.IsMonitored}, :{UserColumnNames.IsCompromised}, :{UserColumnNames.CompromiseType}, :{UserColumnNames.PasswordMonitorStatusText}, :{UserColumnNames.CredentialMonitorStatusText}, :{UserColumnNames.CompromisedStatusText}, :{UserColumnNames.Data})", parms);
            }
        }

        public DateTime? GetLastBuildTimestamp()
        {
            lock (syncObj)
            {
                EnsureOpen();

                // Only the row with Id 1 is read; UpdateBuildMetadata writes the value with the
                // round-trip "O" format.
                var timestampStr = context.ExecuteScalar<string>($"SELECT BuildTimestamp FROM {TableNames.Metadata} WHERE Id = 1 LIMIT 1");

                if (string.IsNullOrWhiteSpace(timestampStr))
                {
                    return null;
                }

                // A missing, blank or unparseable value yields null rather than an exception.
                return DateTime.TryParse(timestampStr, out var timestamp) ? timestamp : (DateTime?)null;
            }
        }

        public bool DidLastBuildComplete()
        {
            lock (syncObj)
            {
                EnsureOpen();

                var buildCompleted = context.ExecuteScalar<long?>($"SELECT BuildCompleted FROM {TableNames.Metadata} WHERE Id = 1 LIMIT 1");

                // A missing row or a NULL column yields a null long?, which does not equal 1, so
                // the result is false.
                return buildCompleted == 1;
            }
        }

        public void BuildCompleted()
        {
            lock (syncObj)
            {
                // Runs without an explicit transaction and sets BuildCompleted to 1 with the
                // current time from dateTimeProvider.
                UpdateBuildMetadata(buildCompleted: true, timestamp: dateTimeProvider.Now);
            }
        }

        public void BuildCancelled()
        {
            lock (syncObj)
            {
                // Records the time but leaves BuildCompleted at 0, so afterwards
                // GetLastBuildTimestamp returns a value while DidLastBuildComplete returns false.
                UpdateBuildMetadata(buildCompleted: false, timestamp: dateTimeProvider.Now);
            }
        }

        /// <summary>
        /// A null filterBuildAction counts every row. The builder writes its parameter values into
        /// the same parms list that is passed to ExecuteScalar, which keeps the WHERE text and its
        /// values in sync.
        /// </summary>
        public int GetTotalUserCount(Action<DatabaseFilterBuilder> filterBuildAction)
        {
            lock (syncObj)
            {
                EnsureOpen();

                var parms = new DbParameterDataList();

                var filter = string.Empty;

                if (filterBuildAction != null)
                {
                    var filterBuilder = new DatabaseFilterBuilder(parms);
                    filterBuildAction(filterBuilder);

                    filter = $" WHERE {filterBuilder.Build()}";
                }

                var countQuery = $"SELECT COUNT(*) FROM {TableNames.User}{filter}";
                
                logger.Trace(LogEventCategory.Database, LogEventFunctionalArea.Database, $"Get total row count for user report: {countQuery}");
                SqlQueryGenerated?.Invoke(this, new SqlStatementEventArgs(countQuery));

                var totalCount = context.ExecuteScalar<long>(countQuery, parms);

                // Convert.ToInt32 throws OverflowException if the count exceeds int.MaxValue.
                return Convert.ToInt32(totalCount);
            }
        }

        /// <summary>
        /// Uses the same filter mechanism as GetTotalUserCount, so both return consistent numbers
        /// for the same filterBuildAction.
        /// </summary>
        public IReadOnlyList<ActiveDirectoryUser> GetPageOfUsers(Action<DatabaseFilterBuilder> filterBuildAction, IReadOnlyDictionary<string, bool> sortColumns, int offset, int count)
        {
            lock (syncObj)
            {
                EnsureOpen();

                var filter = string.Empty;
                var parms = new DbParameterDataList();

                if (filterBuildAction != null)
                {
                    var filterBuilder = new DatabaseFilterBuilder(parms);
                    filterBuildAction(filterBuilder);

                    filter = $" WHERE {filterBuilder.Build()}";
                }

                var orderBy = string.Empty;
                // sortColumns must not be null, because GetColumnSortPart calls Any() on it; its
                // keys are inserted verbatim and must therefore be real column names.
                var columnSort = GetColumnSortPart(sortColumns);
                if (!string.IsNullOrWhiteSpace(columnSort))
                {
                    // With no sort columns no ORDER BY is added, so the order of rows across pages
                    // is whatever the database returns.
                    orderBy = $" ORDER BY {columnSort}";
                }

                var results = new List<ActiveDirectoryUser>();
                
                // count and offset are interpolated as integers; for example, offset 40 and count
                // 20 give "LIMIT 20 OFFSET 40", which is rows 41 to 60 of the filtered, ordered
                // result.
                var query = $"SELECT {UserColumnNames.Data} FROM {TableNames.User}{filter}{orderBy} LIMIT {count} OFFSET {offset}";
                
                logger.Trace(LogEventCategory.Database, LogEventFunctionalArea.Database, $"Fetch page for user report: {query}");
                SqlQueryGenerated?.Invoke(this, new SqlStatementEventArgs(query));

                context.ExecuteQuery(
                    query,
                    parms,
                    (data) =>
                    {
                        // Rows whose Data is null or blank are skipped, so a page can hold fewer
                        // than count users.
                        foreach (var row in data.Select())
                        {
                            var blob = row[UserColumnNames.Data]?.ToString();

                            if (!string.IsNullOrWhiteSpace(blob))
                            {
                                var aduser = JsonConvert.DeserializeObject<ActiveDirectoryUser>(blob);

                                results.Add(aduser);
                            }
                        }
                    });

                return results;
            }
        }

        /// <summary>
        /// true maps to "ASC" and false to "DESC", matching the bool values in the sortColumns
        /// dictionary.
        /// </summary>
        internal static string StringifySortDirection(bool asc)
        {
            return asc ? "ASC" : "DESC";
        }

        /// <summary>
        /// Callers hold syncObj already. Only the row with Id 1 is updated, and it exists because
        /// the schema script inserts it. The "O" format stores the timestamp as round-trip text
        /// that GetLastBuildTimestamp parses back.
        /// </summary>
        private void UpdateBuildMetadata(bool buildCompleted, DateTime? timestamp)
        {
            EnsureOpen();

            var timeStampValue = timestamp != null ? timestamp.Value.ToString("O") : null;

            var parms = new DbParameterDataList();
            parms.Add(MetadataColumnNames.Completed, buildCompleted ? 1 : 0);
            parms.Add(MetadataColumnNames.Timestamp, timeStampValue);

            context.ExecuteNonQuery($"UPDATE {TableNames.Metadata} SET {MetadataColumnNames.Completed} = :{MetadataColumnNames.Completed}, {MetadataColumnNames.Timestamp} = :{MetadataColumnNames.Timestamp} WHERE Id = 1", parms);
        }

        /// <summary>
        /// Lazily opens the database; Open takes syncObj again, which is fine because the lock is
        /// reentrant.
        /// </summary>
        private void EnsureOpen()
        {
            if (context == null)
            {
                Open();
            }
        }
        
        /// <summary>
        /// Runs before any connection is made, so a cache directory missing under the common
        /// application data folder does not stop the database file from being created.
        /// </summary>
        private void EnsureCacheDirectoryExists()
        {
            var dir = Path.GetDirectoryName(Filename);

            if (!fileOperations.DirectoryExists(dir))
            {
                fileOperations.CreateDirectory(dir);
            }
        }

        /// <summary>
        /// Deletion goes through TryDeleteFile and its result is not checked, so Open carries on
        /// regardless of the outcome.
        /// </summary>
        private void RemoveOldCacheFileIfExists()
        {
            var oldFilename = GetOldCacheFilename();

            if (fileOperations.FileExists(oldFilename))
            {
                fileOperations.TryDeleteFile(oldFilename);
            }
        }

        /// <summary>
        /// The whole script is sent as one newline-joined string in a single ExecuteNonQuery call.
        /// </summary>
        private void CreateDbSchema()
        {
            ThrowIfDatabaseNotOpen();

            context.ExecuteNonQuery(GetDbSchemaCreationDdl());
        }

        private void UpgradeSchemaIfNeeded()
        {
            ThrowIfDatabaseNotOpen();

            // Reads Version from the first Metadata row; a fresh schema always holds exactly one
            // row, with Id 1.
            var currentVersion = context.ExecuteScalar<long>($"SELECT {MetadataColumnNames.Version} FROM {TableNames.Metadata} LIMIT 1");

            if (currentVersion != CurrentDbVersion)
            {
                UpgradeDbSchemaDestructively();
            }
        }

        /// <summary>
        /// Every cached user and all build metadata are lost, so after this DidLastBuildComplete
        /// reports false and GetLastBuildTimestamp returns null. Close comes first so the
        /// connection releases the file before DeleteFile runs, and because OpenInternal requires
        /// context to be null.
        /// </summary>
        private void UpgradeDbSchemaDestructively()
        {
            ThrowIfDatabaseNotOpen();

            Close();

            fileOperations.DeleteFile(Filename);

            OpenInternal();

            CreateDbSchema();
        }

        /// <summary>
        /// Only connects; creating or upgrading the schema is left to the caller.
        /// </summary>
        private void OpenInternal()
        {
            ThrowIfDatabaseOpen();

            context = contextFactory(Filename, false);
            context.Open();
        }

        private void ThrowIfDatabaseNotOpen()
        {
            if (context == null)
            {
                throw new InvalidOperationException("Database is not open.");
            }
        }

        private void ThrowIfDatabaseOpen()
        {
            if (context != null)
            {
                throw new InvalidOperationException("Database is already open.");
            }
        }
        
        private void ThrowIfTransactionInProgress()
        {
            if (currentTransaction != null)
            {
                throw new InvalidOperationException("Transaction already in progress.");
            }
        }
        
        private void ThrowIfTransactionNotInProgress()
        {
            if (currentTransaction == null)
            {
                throw new InvalidOperationException("Transaction not in progress.");
            }
        }

        private string GetDbSchemaCreationDdl()
        {
            return string.Join("\n", GetDbSchemaCreationDdlLines());
        }

        /// <summary>
        /// Foreign keys are switched off while the tables are created and back on afterwards.
        /// Tables and indexes are created in two separate transactions, and the metadata row is
        /// inserted last.
        /// </summary>
        private IEnumerable<string> GetDbSchemaCreationDdlLines()
        {
            yield return "PRAGMA foreign_keys = off;";
            yield return "BEGIN TRANSACTION;";

            // NOCASE makes text comparisons, sorting and the uniqueness of NativeGuid and Username
            // case-insensitive.
            yield return 
                $"CREATE TABLE {TableNames.User} " +
                $"({UserColumnNames.NativeGuid} TEXT COLLATE NOCASE UNIQUE ON CONFLICT FAIL NOT NULL ON CONFLICT FAIL PRIMARY KEY ON CONFLICT FAIL, " +
                $"{UserColumnNames.Username} TEXT COLLATE NOCASE UNIQUE ON CONFLICT FAIL NOT NULL ON CONFLICT FAIL, " +
                $"{UserColumnNames.FirstName} TEXT COLLATE NOCASE, " +
                $"{UserColumnNames.LastName} TEXT COLLATE NOCASE, " +
                $"{UserColumnNames.EffectivePolicyName} TEXT COLLATE NOCASE, " +
                $"{UserColumnNames.PasswordMonitorStatusText} TEXT COLLATE NOCASE, " +
                $"{UserColumnNames.CredentialMonitorStatusText} TEXT COLLATE NOCASE, " +
                $"{UserColumnNames.CompromisedStatusText} TEXT COLLATE NOCASE, " +
                $"{UserColumnNames.IsMonitored} INTEGER DEFAULT NULL, " +
                $"{UserColumnNames.IsCompromised} INTEGER DEFAULT NULL, " +
                $"{UserColumnNames.CompromiseType} INTEGER DEFAULT NULL, " +
                $"{UserColumnNames.Data} TEXT NOT NULL ON CONFLICT FAIL);";

            yield return $"CREATE TABLE {TableNames.Metadata} (" +
                $"{MetadataColumnNames.Id} INTEGER UNIQUE ON CONFLICT FAIL NOT NULL ON CONFLICT FAIL PRIMARY KEY ON CONFLICT FAIL," +
                $"{MetadataColumnNames.Version} INTEGER NOT NULL ON CONFLICT FAIL," +
                $"{MetadataColumnNames.Timestamp} TEXT DEFAULT NULL, " +
                $"{MetadataColumnNames.Completed} INTEGER DEFAULT NULL);";

            yield return "COMMIT TRANSACTION;";
            yield return "PRAGMA foreign_keys = on;";
            yield return "BEGIN TRANSACTION;";

            // Indexes follow one pattern. For each sortable column there is a plain variant, one
            // prefixed by IsMonitored, and one prefixed by IsCompromised and CompromiseType, and
            // each ends with Username.
            yield return $"CREATE INDEX Index_EffectivePolicyUsername ON {TableNames.User} ({UserColumnNames.EffectivePolicyName}, {UserColumnNames.Username});";
            yield return $"CREATE INDEX Index_IsMonitoredEffectivePolicyUsername ON {TableNames.User} ({UserColumnNames.IsMonitored}, {UserColumnNames.EffectivePolicyName}, {UserColumnNames.Username});";
            yield return $"CREATE INDEX Index_IsCompromisedCompromiseTypeEffectivePolicyUsername ON {TableNames.User} ({UserColumnNames.IsCompromised}, {UserColumnNames.CompromiseType}, {UserColumnNames.EffectivePolicyName}, {UserColumnNames.Username});";

            yield return $"CREATE INDEX Index_Username ON {TableNames.User} ({UserColumnNames.Username});";
            yield return $"CREATE INDEX Index_IsMonitoredUsername ON {TableNames.User} ({UserColumnNames.IsMonitored}, {UserColumnNames.Username});";
            yield return $"CREATE INDEX Index_IsCompromisedCompromiseTypeUsername ON {TableNames.User} ({UserColumnNames.IsCompromised}, {UserColumnNames.CompromiseType}, {UserColumnNames.Username});";

            yield return $"CREATE INDEX Index_FirstNameLastNameUsername ON {TableNames.User} ({UserColumnNames.FirstName}, {UserColumnNames.LastName}, {UserColumnNames.Username});";
            yield return $"CREATE INDEX Index_IsMonitoredFirstNameLastNameUsername ON {TableNames.User} ({UserColumnNames.IsMonitored}, {UserColumnNames.FirstName}, {UserColumnNames.LastName}, {UserColumnNames.Username});";
            yield return $"CREATE INDEX Index_IsCompromisedCompromiseTypeFirstNameLastNameUsername ON {TableNames.User} ({UserColumnNames.IsCompromised}, {UserColumnNames.CompromiseType}, {UserColumnNames.FirstName}, {UserColumnNames.LastName}, {UserColumnNames.Username});";

            yield return $"CREATE INDEX Index_LastNameFirstNameUsername ON {TableNames.User} ({UserColumnNames.LastName}, {UserColumnNames.FirstName}, {UserColumnNames.Username});";
            yield return $"CREATE INDEX Index_IsMonitoredLastNameFirstNameUsername ON {TableNames.User} ({UserColumnNames.IsMonitored}, {UserColumnNames.LastName}, {UserColumnNames.FirstName}, {UserColumnNames.Username});";
            yield return $"CREATE INDEX Index_IsCompromisedCompromiseTypeLastNameFirstNameUsername ON {TableNames.User} ({UserColumnNames.IsCompromised}, {UserColumnNames.CompromiseType}, {UserColumnNames.LastName}, {UserColumnNames.FirstName}, {UserColumnNames.Username});";

            yield return $"CREATE INDEX Index_PasswordMonitoringStatusUsername ON {TableNames.User} ({UserColumnNames.PasswordMonitorStatusText}, {UserColumnNames.Username});";
            yield return $"CREATE INDEX Index_IsMonitoredPasswordMonitoringStatusUsername ON {TableNames.User} ({UserColumnNames.IsMonitored}, {UserColumnNames.PasswordMonitorStatusText}, {UserColumnNames.Username});";
            yield return $"CREATE INDEX Index_IsCompromisedCompromiseTypePasswordMonitoringStatusUsername ON {TableNames.User} ({UserColumnNames.IsCompromised}, {UserColumnNames.CompromiseType}, {UserColumnNames.PasswordMonitorStatusText}, {UserColumnNames.Username});";

            yield return $"CREATE INDEX Index_CredentialMonitoringStatusUsername ON {TableNames.User} ({UserColumnNames.CredentialMonitorStatusText}, {UserColumnNames.Username});";
            yield return $"CREATE INDEX Index_IsMonitoredCredentialMonitoringStatusUsername ON {TableNames.User} ({UserColumnNames.IsMonitored}, {UserColumnNames.CredentialMonitorStatusText}, {UserColumnNames.Username});";
            yield return $"CREATE INDEX Index_IsCompromisedCompromiseTypeCredentialMonitoringStatusUsername ON {TableNames.User} ({UserColumnNames.IsCompromised}, {UserColumnNames.CompromiseType}, {UserColumnNames.CredentialMonitorStatusText}, {UserColumnNames.Username});";

            yield return $"CREATE INDEX Index_CompromiseStatusUsername ON {TableNames.User} ({UserColumnNames.CompromisedStatusText}, {UserColumnNames.Username});";
            yield return $"CREATE INDEX Index_IsMonitoredCompromiseStatusUsername ON {TableNames.User} ({UserColumnNames.IsMonitored}, {UserColumnNames.CompromisedStatusText}, {UserColumnNames.Username});";
            yield return $"CREATE INDEX Index_IsCompromisedCompromiseTypeCompromiseStatusUsername ON {TableNames.User} ({UserColumnNames.IsCompromised}, {UserColumnNames.CompromiseType}, {UserColumnNames.CompromisedStatusText}, {UserColumnNames.Username});";

            yield return "COMMIT TRANSACTION;";

            // This single row (Id 1, current version, no timestamp, BuildCompleted 0) is the one
            // that UpdateBuildMetadata, GetLastBuildTimestamp and DidLastBuildComplete address.
            yield return $"INSERT INTO {TableNames.Metadata} (Id, Version, BuildTimestamp, BuildCompleted) " +
                $"VALUES (1, {CurrentDbVersion}, NULL, 0);";
        }

        private static string GetCacheFilename()
        {
            return Path.Combine(GetCachePath(), ActiveDirectoryUserDataCacheFile);

        }

        private static string GetOldCacheFilename()
        {
            return Path.Combine(GetCachePath(), OldCacheFile);

        }

        /// <summary>
        /// The base is Environment.SpecialFolder.CommonApplicationData, so the cache is shared by
        /// all users of the machine rather than kept per user.
        /// </summary>
        private static string GetCachePath()
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "Garsavia\\Garsavia for Active Directory", "Cache");
        }

        /// <summary>
        /// Each entry adds ", Key ASC|DESC" in the dictionary's enumeration order, and Substring(2)
        /// drops the leading ", "; for example, {LastName: true, Username: false} gives "LastName
        /// ASC, Username DESC". An empty dictionary gives an empty string.
        /// </summary>
        private static string GetColumnSortPart(IReadOnlyDictionary<string, bool> sortColumns)
        {
            if (sortColumns.Any())
            {
                var colSort = new StringBuilder();

                foreach (var sortCol in sortColumns)
                {
                    colSort.Append($", {sortCol.Key} {ReportDataCache.StringifySortDirection(sortCol.Value)}");
                }

                return colSort.ToString().Substring(2);
            }

            return string.Empty;
        }

        /// <summary>
        /// nameof makes each value equal to its member name. These strings serve as column names,
        /// as parameter names and as the key read from each result row.
        /// </summary>
        private static class UserColumnNames
        {
            public static readonly string NativeGuid = nameof(NativeGuid);
            public static readonly string Username = nameof(Username);
            public static readonly string FirstName = nameof(FirstName);
            public static readonly string LastName = nameof(LastName);
            public static readonly string EffectivePolicyName = nameof(EffectivePolicyName);
            public static readonly string PasswordMonitorStatusText = nameof(PasswordMonitorStatusText);
            public static readonly string CredentialMonitorStatusText = nameof(CredentialMonitorStatusText);
            public static readonly string CompromisedStatusText = nameof(CompromisedStatusText);

            public const string IsMonitored = "IsMonitored";
            public const string IsCompromised = "IsCompromised";
            public const string CompromiseType = "CompromiseType";
            public const string Data = "Data";
        }

        /// <summary>
        /// Timestamp and Completed map to BuildTimestamp and BuildCompleted, which the read queries
        /// and the metadata INSERT also spell out literally, so renaming a column means changing
        /// those statements as well.
        /// </summary>
        private static class MetadataColumnNames
        {
            public const string Id = "Id";
            public const string Version = "Version";
            public const string Timestamp = "BuildTimestamp";
            public const string Completed = "BuildCompleted";
        }

        /// <summary>
        /// Table names are interpolated directly into every statement, so any change here also
        /// changes the schema that CreateDbSchema produces.
        /// </summary>
        private static class TableNames
        {
            public const string Metadata = "Metadata";
            public const string User = "User";
        }
    }
}
