/*
 * Policy users report view, which adds only a filter drop-down to paged reports.
 */
using ZalroLia.Abstract.UIViews.Reporting.Reports.User.Base;

namespace ZalroLia.Abstract.UIViews.Reporting.Reports.User
{
	public interface IPolicyUsersView : IBaseUserReportCacheWithPagingView
	{
		IControl FilterDropDown { get; }

	}
}
