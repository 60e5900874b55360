/*
 * Common report view contract: visibility, a description per report type, and loading a report of
 * that type.
 */
using ZalroLia.Models.Reporting;

namespace ZalroLia.Abstract.UIViews.Reporting.Reports.Base
{
	public interface IBaseReportView : IBaseDockablePageContent
	{
		bool Visible { get; set; }
		string GetReportDescription(ConsoleReportType reportType);
		void LoadReport(ConsoleReportType reportType);
	}
}
