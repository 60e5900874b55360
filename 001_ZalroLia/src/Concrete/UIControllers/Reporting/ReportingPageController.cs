/*
 * Keeps exactly one report view in the page's panel and swaps it whenever a report is loaded.
 * ViewInitialized sets PasswordChange as the starting report type and then makes the first
 * LoadReport call. LoadReport does nothing before that point. Each later call removes and disposes
 * the current view, asks the factory for a view matching ViewContext.DataTypeToDisplay, shows it
 * with its description, and starts its load. Dispose releases whichever view is still in the panel
 * before the base disposal runs.
 */
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers.Reporting;
using ZalroLia.Abstract.UIViews.Reporting;
using ZalroLia.Abstract.UIViews.Reporting.Reports.Base;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using System;
using System.Threading.Tasks;

namespace ZalroLia.Concrete.UIControllers.Reporting
{
    public class ReportingPageController : BasePageController<IReportingPageView>, IReportingPageController, IDisposable
    {
        #region Members
        /// <summary>
        /// Builds a report view for a ConsoleReportType; LoadReport calls it once each time it
        /// runs.
        /// </summary>
        private readonly IReportViewFactory reportFactory;

        /// <summary>
        /// The view now shown in the panel, or null. This controller owns it and disposes it when
        /// it is replaced or when the controller is disposed.
        /// </summary>
        private IBaseReportView currentReportView;

        /// <summary>
        /// Set once by ViewInitialized. Until then LoadReport returns at once, so no view is ever
        /// built before a report type has been chosen.
        /// </summary>
        private bool initialized = false;
        #endregion

        public ReportingPageController(
            ICompositeSettingsProvider settingsProvider,
            ISecurityProblemHandler securityProblemHandler,
            IMessageBoxProvider messageBoxProvider,
            IMouseMover mouseMover,
            ITaskFactory taskFactory,
            IWaitService waitService,
            IVolatileAppState volatileAppState,
            IGarsaviaApiClient apiClient,
            IGarsaviaLicenseManager licenseManager,
            ILoggerService loggerService,
            IReportViewFactory reportFactory) :

            base(
                settingsProvider, 
                securityProblemHandler, 
                messageBoxProvider, 
                mouseMover, 
                taskFactory, 
                waitService, 
                volatileAppState,
                apiClient,
                licenseManager,
                loggerService)
        {
            this.reportFactory = reportFactory;
        }

        #region Methods
        public void ViewInitialized()
        {
            // A repeated call returns here without touching DataTypeToDisplay, so a report type
            // chosen afterwards is not reset to the default.
            if (initialized)
            {
                return;
            }

            // Set before the flag and the first LoadReport so the first load already has a type to
            // build from.
            ViewContext.DataTypeToDisplay = Models.Reporting.ConsoleReportType.PasswordChange;

            initialized = true;
            LoadReport();
        }

        public void LoadReport()
        {
            if (!initialized)
            {
                return;
            }

            // The old view leaves the panel before it is disposed, so the panel never holds a
            // disposed control, and the field is cleared before the new view is assigned.
            if (currentReportView != null)
            {
                ViewContext.RemoveReportViewFromPanel(currentReportView);
                currentReportView.Dispose();
                currentReportView = null;
            }

            currentReportView = reportFactory.Create(ViewContext.DataTypeToDisplay);
            ViewContext.AddReportViewToPanel(currentReportView);

            // The description text comes from the newly created view for the current type, so the
            // label always matches the view that is shown.
            ViewContext.LabelReportDescription.Text = currentReportView.GetReportDescription(ViewContext.DataTypeToDisplay);
            currentReportView.Visible = true;
            
            // Use the new type:
            currentReportView.LoadReport(ViewContext.DataTypeToDisplay);  

            // Clean up memory
            Task.Run(GC.Collect);
        }

        protected override void Dispose(bool disposing)
        {
            // No view can exist if initialization never ran, so the removal step is skipped and
            // only the base disposal happens.
            if (initialized)
            {
                if (currentReportView != null)
                {
                    ViewContext.RemoveReportViewFromPanel(currentReportView);
                    currentReportView.Dispose();
                    currentReportView = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
