/*
 * Reporting page contract: it holds the report type to show and a description label, and adds or
 * removes report views on its panel.
 */
using ZalroLia.Abstract.UIViews.Reporting.Reports.Base;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Abstract.UIViews.Reporting
{
	public interface IReportingPageView : IBaseDockablePageContent
	{
		IControl LabelReportDescription { get; }

		ConsoleReportType DataTypeToDisplay { get; set; }

		void AddReportViewToPanel(IBaseReportView contentControl);
		void RemoveReportViewFromPanel(IBaseReportView contentControl);
	}
}
