/*
 * Shared SQL for user report handlers working on the User table in the report cache. It covers
 * total, filtered and failed-hash counts, a lookup by username, and helpers that turn a filter
 * callback into a WHERE clause and a sort dictionary into an ORDER BY clause. Subclasses supply
 * three abstract hooks, and each public method picks which filter hook it runs. Filter values
 * travel as parameters in a DbParameterDataList filled by DatabaseFilterBuilder, while column
 * names are written into the SQL text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling.Base;
using ZalroLia.Concrete.ReportingSupport.ReportDataAccess.Base;
using ZalroLia.Models.Reporting;
using ZalroLia.Models.Reporting.ReportContext;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models.DataStorage.Local.Database;
using GarsaviaSharedCode.Models.DataStorage.Local.Database.Connection;
using GarsaviaSharedCode.Models.EntitySearch;
using Newtonsoft.Json;

namespace ZalroLia.Concrete.ReportingSupport.ReportDataAccess.SqlHandling.Base
{
    public abstract class UserReportSqlHandlerBase<TContext>
        : ReportDataCacheAccessBase, IUserReportSqlHandlerBase<TContext>
        where TContext : UserReportContext
    {
        /// <summary>
        /// Counts every row with no filter. The unboxing cast needs the cache to return COUNT(*) as
        /// a boxed long; any other numeric type would throw InvalidCastException.
        /// </summary>
        public int GetTotalUserCount()
        {
            var sql = "SELECT COUNT(*) FROM User";
            return Cache.ExecuteScalar(sql, dr => Convert.ToInt32((long)dr[0]));
        }

        /// <summary>
        /// Runs the row-count filter hook. In both handlers here that hook leaves out the username
        /// filter, so this total does not change when a search term is typed.
        /// </summary>
        public virtual int GetTotalRowCount(TContext context)
        {
            return GetTotalRowCount(ConfigureFiltersForTotalReportRowCount, context);
        }

        /// <summary>
        /// Runs the default hook, username filter included, so both counts reflect the rows
        /// currently listed.
        /// </summary>
        public virtual UserCountDetails GetFilteredUserCountDetails(TContext context)
        {
            return GetFilteredUserCountDetails(ConfigureFiltersDefault, context);
        }

        /// <summary>
        /// Counts rows whose FailedToCalcPwdGrouping column equals 1, with no report or username
        /// filter.
        /// </summary>
        public int GetFailedToExtractHashRowCount()
        {
            var sql = $"SELECT COUNT(*) FROM User WHERE {UserReportDbSchema.UserColumnNames.FailedToCalcPwdGrouping} = 1";
            return Cache.ExecuteScalar(sql, dr => Convert.ToInt32((long)dr[0]));
        }

        public virtual ActiveDirectoryUser GetUserByUsername(string username)
        {
            var parms = new DbParameterDataList();
            // The parameter is named after the column, matching the :Username placeholder in the
            // SQL below.
            parms.Add(UserReportDbSchema.UserColumnNames.Username, username);

            var sql = 
$@"SELECT {UserReportDbSchema.UserColumnNames.Data}
FROM User
WHERE {UserReportDbSchema.UserColumnNames.Username} = :{UserReportDbSchema.UserColumnNames.Username}
LIMIT 1";
            // Returns null when no row matches or when the row's Data is blank; otherwise it
            // returns the deserialized user.
            return Cache.ExecuteScalar(sql, parms, row =>
            {
                if (row != null)
                {
                    var jsonStr = row[UserReportDbSchema.UserColumnNames.Data]?.ToString();
                    if (!String.IsNullOrWhiteSpace(jsonStr))
                        return JsonConvert.DeserializeObject<ActiveDirectoryUser>(jsonStr);
                }

                return default;
            });
        }

        /// <summary>
        /// Returns an empty string when there is no callback or the callback returns false.
        /// Otherwise it returns " WHERE …", whose leading space lets it follow FROM User directly.
        /// The builder writes filter values into parms, so that same list must go to the query.
        /// </summary>
        protected string BuildWhereClause(Func<DatabaseFilterBuilder, TContext, bool> filterBuildAction,
            DbParameterDataList parms, TContext context)
        {
            var whereClause = String.Empty;
            if (filterBuildAction != null)
            {
                var fb = new DatabaseFilterBuilder(parms);
                if (filterBuildAction(fb, context))
                    whereClause = $" WHERE {fb.Build()}";
            }

            return whereClause;
        }

        /// <summary>
        /// An empty sort dictionary gives an empty string and the query stays unordered; otherwise
        /// the result is, for example, " ORDER BY LastName ASC, Username ASC".
        /// </summary>
        protected string BuildOrderByClause(IReadOnlyDictionary<string, bool> sortColumns)
        {
            var orderByClause = String.Empty;

            var orderBy = BuildOrderByColumns(sortColumns);
            if (!String.IsNullOrWhiteSpace(orderBy))
                orderByClause = $" ORDER BY {orderBy}";

            return orderByClause;
        }

        private int GetTotalRowCount(Func<DatabaseFilterBuilder, TContext, bool> configureFiltersFunc,
            TContext context)
        {
            var parms = new DbParameterDataList();
            var whereClause = BuildWhereClause(configureFiltersFunc, parms, context);
            // With the callback returning false this is just SELECT COUNT(*) FROM User.
            var sql = $"SELECT COUNT(*) FROM User{whereClause}";

            return Cache.ExecuteScalar(sql, parms, dr => Convert.ToInt32((long)dr[0]));
        }

        private UserCountDetails GetFilteredUserCountDetails(
            Func<DatabaseFilterBuilder, TContext, bool> configureFiltersFunc, TContext context)
        {
            var parms = new DbParameterDataList();
            var whereClause = BuildWhereClause(configureFiltersFunc, parms, context);
            // Summing the protected flag counts protected users among the filtered rows, which
            // assumes the flag is stored as numeric 0 or 1.
            var sql = $@"SELECT
COUNT(*) AS UserCount,
SUM({UserReportDbSchema.UserColumnNames.InReportProtectedUsers}) AS ProtectedUserCount
FROM User{whereClause}";

            return Cache.ExecuteScalar(sql, parms, dr =>
            {
                var protectedUserCount = 0;
                // SQL SUM yields NULL when no rows match, so the protected count falls back to 0
                // rather than failing the cast.
                if (!dr.IsNull("ProtectedUserCount"))
                    protectedUserCount = Convert.ToInt32((long)dr["ProtectedUserCount"]);

                return new UserCountDetails { UserCount = Convert.ToInt32((long)dr["UserCount"]), ProtectedUserCount = protectedUserCount };
            });
        }

        /// <summary>
        /// Follows the dictionary's enumeration order. For {FirstName: true, Username: true} the
        /// builder holds ", FirstName ASC, Username ASC", and Substring(2) removes the first
        /// separator to give "FirstName ASC, Username ASC".
        /// </summary>
        private string BuildOrderByColumns(IReadOnlyDictionary<string, bool> sortColumns)
        {
            if (sortColumns.Any())
            {
                var sb = new StringBuilder();
                foreach (var pair in sortColumns)
                    sb.Append($", {pair.Key} {GetSortDir(pair.Value)}");

                return sb.ToString().Substring(2);
            }

            return String.Empty;
        }

        private string GetSortDir(bool asc) => asc ? "ASC" : "DESC";

        protected UserReportSqlHandlerBase(IUserReportDataCache cache, ILoggerService logger)
            : base(cache, logger)
        {
        }

        /// <summary>
        /// Adds the filters for listing and paging rows. Returning false drops the WHERE clause
        /// entirely.
        /// </summary>
        protected abstract bool ConfigureFiltersDefault(DatabaseFilterBuilder fb, TContext context);
        /// <summary>
        /// Adds the filters for the report's overall row count; a false return means no WHERE
        /// clause.
        /// </summary>
        protected abstract bool ConfigureFiltersForTotalReportRowCount(DatabaseFilterBuilder fb, TContext context);
        /// <summary>
        /// Maps column names to true for ascending or false for descending; key order becomes sort
        /// priority.
        /// </summary>
        protected abstract IReadOnlyDictionary<string, bool> ConfigureSortColumnsDefault(TContext context);
    }
}
