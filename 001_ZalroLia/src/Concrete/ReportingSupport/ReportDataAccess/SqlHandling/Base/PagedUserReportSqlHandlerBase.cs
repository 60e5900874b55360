/*
 * Adds paged user retrieval on top of the shared SQL helpers. It builds the WHERE clause from the
 * subclass's default filters and the ORDER BY from its default sort columns, then appends LIMIT
 * and OFFSET. Each returned row's Data column is deserialized from JSON into an
 * ActiveDirectoryUser.
 */
using System;
using System.Collections.Generic;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling.Base;
using ZalroLia.Models.Reporting;
using ZalroLia.Models.Reporting.ReportContext;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models.DataStorage.Local.Database.Connection;
using GarsaviaSharedCode.Models.EntitySearch;
using Newtonsoft.Json;

namespace ZalroLia.Concrete.ReportingSupport.ReportDataAccess.SqlHandling.Base
{
    public abstract class PagedUserReportSqlHandlerBase<TContext>
        : UserReportSqlHandlerBase<TContext>,
            IUserReportPagedSqlHandlerBase<TContext>
        where TContext : UserReportContext
    {
        protected PagedUserReportSqlHandlerBase(IUserReportDataCache cache, ILoggerService logger)
            : base(cache, logger)
        {
        }

        public virtual IReadOnlyList<ActiveDirectoryUser> GetPageOfUsers(TContext context, int offset, int count)
        {
            var parms = new DbParameterDataList();
            var whereClause = BuildWhereClause(ConfigureFiltersDefault, parms, context);
            var orderByClause = BuildOrderByClause(ConfigureSortColumnsDefault(context));
            // The offset and count are placed directly into the SQL. Offset 40 with count 20
            // returns rows 41 to 60 in sort order. If the sort dictionary is empty there is no
            // ORDER BY, and pages follow whatever order the database returns.
            var sql = $@"
SELECT User.{UserReportDbSchema.UserColumnNames.Data}
FROM User
{whereClause}{orderByClause}
LIMIT {count} OFFSET {offset}";

            return Cache.ExecuteQuery<ActiveDirectoryUser>(
                sql,
                parms,
                (row, results) =>
                {
                    // Rows with null or blank Data are skipped, so a page can hold fewer than
                    // count users even when more rows matched.
                    var jsonStr = row[UserReportDbSchema.UserColumnNames.Data]?.ToString();
                    if (!String.IsNullOrWhiteSpace(jsonStr))
                    {
                        var user = JsonConvert.DeserializeObject<ActiveDirectoryUser>(jsonStr);
                        results.Add(user);
                    }
                }
            );
        }
    }
}
