/*
 * Abstract generic base for report page controllers. It passes every dependency through to
 * BasePageController and adds no behaviour of its own.
 */
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.Base;
using ZalroLia.Abstract.UIViews.Reporting.Reports.Base;
using ZalroLia.Models;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;

namespace ZalroLia.Concrete.UIControllers.Reporting.Reports.Base
{
    /// <summary>
    /// The constraint ties every report controller to a view implementing IBaseReportView.
    /// </summary>
    public abstract class BaseReportViewController<TView> : BasePageController<TView>, IBaseReportViewController
        where TView : class, IBaseReportView
    {
        /// <summary>
        /// Protected, so it can only be reached through a derived report controller.
        /// </summary>
        protected BaseReportViewController(
            ICompositeSettingsProvider settingsProvider,
            ISecurityProblemHandler securityProblemHandler,
            IMessageBoxProvider messageBoxProvider,
            IMouseMover mouseMover,
            ITaskFactory taskFactory,
            IWaitService waitService,
            IVolatileAppState volatileAppState,
            IGarsaviaApiClient apiClient,
            IGarsaviaLicenseManager licenseManager,
            ILoggerService loggerService)
            : base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, licenseManager, loggerService)
        {
        }
    }
}
