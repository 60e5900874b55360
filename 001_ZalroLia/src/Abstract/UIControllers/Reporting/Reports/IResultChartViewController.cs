/*
 * Controls the result chart view, which Reload refreshes for a given console report type.
 */
using ZalroLia.Abstract.UIControllers.Reporting.Reports.Base;
using ZalroLia.Abstract.UIViews.Reporting.Reports;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Abstract.UIControllers.Reporting.Reports
{
    public interface IResultChartViewController : IBaseReportViewController
    {
        IResultChartView ViewContext { get; set; }

        void Reload(ConsoleReportType reportType);
    }
}
