/*
 * Base for setup wizard page controllers. It adds no state and only requires each page to fill its
 * view from a composite settings object and to write its values back into one. The constructor
 * passes every service to BasePageController<TView> unchanged.
 */
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Concrete.UIControllers
{
    public abstract class BaseWizardPageController<TView>: BasePageController<TView> where TView : class, IBasePageView
    {
        protected BaseWizardPageController(
            ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler, IMessageBoxProvider messageBoxProvider,
            IMouseMover mouseMover, ITaskFactory taskFactory, IWaitService waitService, IVolatileAppState volatileAppState,
            IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager, ILoggerService loggerService)
            : base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService,
                  volatileAppState, apiClient, licenseManager, loggerService)
        {
        }

        /// <summary>
        /// Fills the view from settings the caller has already loaded.
        /// </summary>
        public abstract void LoadSettings(GarsaviaForAdCompositeSettings settings);
        /// <summary>
        /// Writes the page's current values into the given settings. The direction argument carries
        /// a SetupWizardDirectionType, which the business-specific words page ignores.
        /// </summary>
        public abstract void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction);
    }
}
