using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling.Base;
using ZalroLia.Models.Reporting.ReportContext;

namespace ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling
{
	/// <summary>
	/// Reads the pages of the users without a password report from the report cache.
	/// </summary>
	public interface IUsersWithNoPasswordReportSqlHandler : IUserReportPagedSqlHandlerBase<UsersWithNoPasswordReportContext>
	{
	}
}
