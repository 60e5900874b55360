using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling.Base;
using ZalroLia.Models.Reporting.ReportContext;

namespace ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling
{
	/// <summary>
	/// Reads the pages of the users whose passwords never expire report from the report cache.
	/// </summary>
	public interface IUsersWithPermanentPasswordSqlHandler : IUserReportPagedSqlHandlerBase<UsersWithPermanentPasswordReportContext>
	{
	}
}
