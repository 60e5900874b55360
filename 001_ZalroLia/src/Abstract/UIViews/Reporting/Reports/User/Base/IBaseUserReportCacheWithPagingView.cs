/*
 * Adds a visible row count and sort-column header updates for paged reports.
 */
namespace ZalroLia.Abstract.UIViews.Reporting.Reports.User.Base
{
	public interface IBaseUserReportCacheWithPagingView : IBaseUserReportCacheView
	{
		int VisibleRowCount { get; }
		void UpdateColumnHeader(int sortColumnIndex, bool sortAscending);
	}
}
