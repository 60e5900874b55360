/*
 * Controls the reporting page: ViewInitialized is called once the view is ready, and LoadReport
 * loads the report.
 */
using System;
using ZalroLia.Abstract.UIViews.Reporting;

namespace ZalroLia.Abstract.UIControllers.Reporting
{
    public interface IReportingPageController : IDisposable
    {
        IReportingPageView ViewContext { get; set; }

        void ViewInitialized();

        void LoadReport();
    }
}
