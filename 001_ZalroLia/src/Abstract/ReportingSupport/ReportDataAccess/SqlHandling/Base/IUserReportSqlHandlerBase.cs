/*
 * Reads user report data for a context type: total and filtered counts, rows where hash extraction
 * failed, and single users looked up by username.
 */
using ZalroLia.Models.Reporting;
using ZalroLia.Models.Reporting.ReportContext;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling.Base
{
    public interface IUserReportSqlHandlerBase<in TContext>
        where TContext : UserReportContext
    {
        int GetTotalUserCount();
        /// <summary>
        /// Takes the report context, so unlike GetTotalUserCount this count can reflect the
        /// context's filters.
        /// </summary>
        int GetTotalRowCount(TContext context);

        UserCountDetails GetFilteredUserCountDetails(TContext context);
        
        int GetFailedToExtractHashRowCount();

        ActiveDirectoryUser GetUserByUsername(string username);
    }
}
