/*
 * Binds the base page controller to one view type: ViewContext is set once, and the parameterless
 * overloads forward it to the base load, save and key-check helpers. SetWaitCursor toggles the
 * view's wait cursor and, after a short delay, posts a mouse bounce to the view.
 */
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIViews;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using System;
using System.Threading.Tasks;

namespace ZalroLia.Concrete.UIControllers
{
    public abstract class BasePageController<TView> : BasePageController where TView: class, IBasePageView
    {
        /// <summary>
        /// Used only by SetWaitCursor.
        /// </summary>
        private readonly IMouseMover mouseMover;

        protected BasePageController(
            ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler, IMessageBoxProvider messageBoxProvider,
            IMouseMover mouseMover, ITaskFactory taskFactory, IWaitService waitService, IVolatileAppState volatileAppState,
            IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager, ILoggerService loggerService)
            : base(settingsProvider, securityProblemHandler, messageBoxProvider, volatileAppState, apiClient, licenseManager, loggerService)
        {
            this.mouseMover = mouseMover;
            TaskFactory = taskFactory;
            WaitService = waitService;
        }

        /// <summary>
        /// Must be set before any helper here runs. SetWaitCursor and the forwarding overloads read
        /// it without a null check; only the delayed callback checks it again.
        /// </summary>
        public TView ViewContext { get; set; }

        protected ITaskFactory TaskFactory { get; }

        protected IWaitService WaitService { get; }

        /// <summary>
        /// Focus, UseWaitCursor and Update run on the calling thread. A background task then waits
        /// 100 ms and posts mouseMover.Bounce(10, 10) to the view.
        /// </summary>
        protected void SetWaitCursor(bool enabled)
        {
            ViewContext.Focus();

            ViewContext.UseWaitCursor = enabled;
            ViewContext.Update();

            TaskFactory.Run(() =>
            {
                WaitService.Wait(TimeSpan.FromMilliseconds(100));

                // The null-conditional skips the bounce if ViewContext was cleared during the 100
                // ms wait.
                ViewContext?.InvokeAsync(() =>
                {
                    mouseMover.Bounce(10, 10);
                });
            });
        }

        protected GarsaviaForAdCompositeSettings TryLoadSettings(bool syncAccountStatus = false)
        {
            return TryLoadSettings(ViewContext, syncAccountStatus);
        }

        protected bool TrySaveSettings(GarsaviaForAdCompositeSettings settings)
        {
            return TrySaveSettings(ViewContext, settings);
        }

        protected bool CheckKey()
        {
            return CheckKey(ViewContext);
        }

        protected string CheckKeySilent()
        {
            return CheckKeySilent(ViewContext);
        }
    }
}
