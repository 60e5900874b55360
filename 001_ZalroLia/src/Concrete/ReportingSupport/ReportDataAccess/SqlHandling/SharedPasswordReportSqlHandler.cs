/*
 * Serves the shared-password report from two tables. SharedPassword_Groups supplies the grouping
 * values, and the User rows for each grouping are then fetched and rebuilt from their JSON Data
 * column. The report uses no filters or sorting, so the three overrides add no criteria and no
 * sort columns.
 */
#region usings

using System;
using System.Collections.Generic;

using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling;
using ZalroLia.Concrete.ReportingSupport.ReportDataAccess.SqlHandling.Base;
using ZalroLia.Models.Reporting;
using ZalroLia.Models.Reporting.ReportContext;

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models.DataStorage.Local.Database;
using GarsaviaSharedCode.Models.DataStorage.Local.Database.Connection;
using GarsaviaSharedCode.Models.EntitySearch;

using Newtonsoft.Json;

#endregion
namespace ZalroLia.Concrete.ReportingSupport.ReportDataAccess.SqlHandling
{
    public class SharedPasswordReportSqlHandler : UserReportSqlHandlerBase<SharedPasswordReportContext>, ISharedPasswordReportSqlHandler
    {
        public SharedPasswordReportSqlHandler(IUserReportDataCache cache, ILoggerService logger) : base(cache, logger) { }

        #region Public Methods

        /// <summary>
        /// Groups come back largest first by UserCount, with ties ordered by grouping value. The
        /// query reads every row of the table with no count condition, and blank values are
        /// skipped.
        /// </summary>
        public IReadOnlyList<String> GetUniquePasswordHashesWithAtLeastTwoRecords()
        {
            String sql = $"SELECT "
                       + $"{UserReportDbSchema.SharedPasswordGroupsColumnNames.PwdGrouping} "
                       + $"FROM SharedPassword_Groups "
                       + $"ORDER BY {UserReportDbSchema.SharedPasswordGroupsColumnNames.UserCount} DESC, {UserReportDbSchema.SharedPasswordGroupsColumnNames.PwdGrouping} ASC";

            IReadOnlyList<String> response = this.Cache.ExecuteQuery<String>(
                sql,
                (row, results) =>
                {
                    String hash = row[UserReportDbSchema.SharedPasswordGroupsColumnNames.PwdGrouping]?.ToString();
                    if (!String.IsNullOrWhiteSpace(hash)) { results.Add(hash); }
                });

            return response;
        }

        /// <summary>
        /// Matches the grouping through a named parameter, whose name reuses the column constant,
        /// and orders the users by username. Rows with blank Data are skipped, so the result may
        /// hold fewer users than the rows that matched.
        /// </summary>
        public IReadOnlyList<ActiveDirectoryUser> GetUsersWithSamePasswordHash(String hash)
        {
            DbParameterDataList parameters = new DbParameterDataList();
            parameters.Add(UserReportDbSchema.UserColumnNames.PwdGrouping, hash);

            String sql = $"SELECT "
                       + $"{UserReportDbSchema.UserColumnNames.Data} "
                       + $"FROM User "
                       + $"WHERE {UserReportDbSchema.UserColumnNames.PwdGrouping} = :{UserReportDbSchema.UserColumnNames.PwdGrouping} "
                       + $"ORDER BY {UserReportDbSchema.UserColumnNames.Username}";

            IReadOnlyList<ActiveDirectoryUser> users = this.Cache.ExecuteQuery<ActiveDirectoryUser>(
                sql,
                parameters,
                (row, results) =>
                {
                    var json = row[UserReportDbSchema.UserColumnNames.Data]?.ToString();
                    if (!String.IsNullOrWhiteSpace(json))
                    {
                        ActiveDirectoryUser user = JsonConvert.DeserializeObject<ActiveDirectoryUser>(json);
                        results.Add(user);
                    }
                });

            return users;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns false without adding anything to the builder, unlike the other report handlers
        /// here, which add a criterion and return true.
        /// </summary>
        protected override Boolean ConfigureFiltersDefault(DatabaseFilterBuilder fb, SharedPasswordReportContext context)
        {
            // There are no filters
            return false;
        }

        /// <summary>
        /// Behaves like the default filter: it adds no criterion and returns false.
        /// </summary>
        protected override Boolean ConfigureFiltersForTotalReportRowCount(DatabaseFilterBuilder fb, SharedPasswordReportContext context)
        {
            // There are no filters
            return false;
        }

        /// <summary>
        /// The result is an empty dictionary rather than null, so callers get no sort columns.
        /// </summary>
        protected override IReadOnlyDictionary<String, Boolean> ConfigureSortColumnsDefault(SharedPasswordReportContext context)
        {
            // There is no sorting
            return new Dictionary<String, Boolean>();
        }

        #endregion

        #region Private Methods

        #endregion
    }
}
