/*
 * Report view that renders a chart from result data covering the last N months, with a message
 * label.
 */
using ZalroLia.Abstract.UIViews.Reporting.Reports.Base;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Abstract.UIViews.Reporting.Reports
{
	public interface IResultChartView : IBaseReportView
	{
		IControl ChartResults { get; }
		IControl LabelMessage { get; }
		void RenderChartData(ResultChartDataLastNMonths data);
	}
}
