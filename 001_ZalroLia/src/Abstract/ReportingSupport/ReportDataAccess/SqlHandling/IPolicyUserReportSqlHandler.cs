using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling.Base;
using ZalroLia.Models.Reporting.ReportContext;

namespace ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling
{
	/// <summary>
	/// Reads the pages of the policy users report from the report cache.
	/// </summary>
	public interface IPolicyUserReportSqlHandler : IUserReportPagedSqlHandlerBase<PolicyUserReportContext>
	{
	}
}
