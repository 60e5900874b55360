/*
 * Factory that builds the report view matching a given console report type.
 */
using ZalroLia.Abstract.UIViews.Reporting.Reports.Base;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Abstract.UIViews.Reporting
{
	public interface IReportViewFactory
	{
		IBaseReportView Create(ConsoleReportType reportType);
	}
}
