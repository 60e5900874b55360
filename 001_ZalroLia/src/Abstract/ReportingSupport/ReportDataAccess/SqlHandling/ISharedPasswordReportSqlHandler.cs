/*
 * Supports the shared password report. GetUniquePasswordHashesWithAtLeastTwoRecords yields each
 * hash held by two or more records, and GetUsersWithSamePasswordHash lists the users for one hash.
 */
using System.Collections.Generic;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling.Base;
using ZalroLia.Models.Reporting.ReportContext;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling
{
    public interface ISharedPasswordReportSqlHandler : IUserReportSqlHandlerBase<SharedPasswordReportContext>
    {
        IReadOnlyList<string> GetUniquePasswordHashesWithAtLeastTwoRecords();
        IReadOnlyList<ActiveDirectoryUser> GetUsersWithSamePasswordHash(string hash);
	}
}
