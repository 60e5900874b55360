/*
 * Adds paging to the user report SQL handler: GetPageOfUsers returns users for a context, starting
 * at offset and sized by count.
 */
using System.Collections.Generic;
using ZalroLia.Models.Reporting.ReportContext;
using GarsaviaSharedCode.Models.EntitySearch;
 
namespace ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling.Base
{
	/// <summary>
	/// The in modifier makes this contravariant, so a handler for a base context type can stand in
	/// where a derived context is expected.
	/// </summary>
	public interface IUserReportPagedSqlHandlerBase<in TContext> : IUserReportSqlHandlerBase<TContext>
        where TContext : UserReportContext
    {
        IReadOnlyList<ActiveDirectoryUser> GetPageOfUsers(TContext context, int offset, int count);
    }
}
