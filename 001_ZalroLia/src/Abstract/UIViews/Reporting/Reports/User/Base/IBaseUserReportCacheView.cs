/*
 * Base contract for cached user reports: row and user counts, a filter switch, and controls for
 * the list, CSV export, updating data, stale notice, progress and messages.
 */
using ZalroLia.Abstract.UIViews.Reporting.Reports.Base;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Abstract.UIViews.Reporting.Reports.User.Base
{
	public interface IBaseUserReportCacheView : IBaseReportView
	{
		int RowCount { get; set; }
		UserCountDetails UserCountDetails { get; set; }
		bool FiltersEnabled { get; set; }

		IControl UserDisplayViewControl { get; }
		IControl ButtonExportToCsv { get; }
		IControl ButtonUpdateData { get; }
		IControl LabelStaleData { get; }
		IControl ProgressBarReport { get; }
		IControl LabelMessage { get; }
		IControl LabelUserCount { get; }
	}
}
