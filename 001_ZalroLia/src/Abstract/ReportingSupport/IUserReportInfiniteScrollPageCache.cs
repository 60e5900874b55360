/*
 * Holds users in pages for an infinite-scroll report. Init supplies the page size, a paged SQL
 * handler and a function that returns the current context. After that, GetUser fetches a user by
 * row index and Invalidate resets the cache.
 */
using System;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling.Base;
using ZalroLia.Models.Reporting.ReportContext;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Abstract.ReportingSupport
{
    public interface IUserReportInfiniteScrollPageCache<TContext> : IDisposable
        where TContext : UserReportContext
    {
        void Init(int pageSize, IUserReportPagedSqlHandlerBase<TContext> sqlHandler, Func<TContext> getCurrentContextFunc);
        void Invalidate();
        ActiveDirectoryUser GetUser(int rowIndex);
    }
}
