using ZalroLia.Abstract.UIViews.Reporting.Reports.User.Base;

namespace ZalroLia.Abstract.UIViews.Reporting.Reports.User
{
	/// <summary>
	/// The paged report of stale user accounts.
	/// </summary>
	public interface IStaleUserAccountsReportView : IBaseUserReportCacheWithPagingView
	{
	}
}
