/*
 * Sets up and shows a modal insufficient-license message. It sets the caption, shows the
 * enterprise text only for the enterprise plan, and adds a warning line when license limits are
 * enforced. It then converts the requested icon for the view and shows it. Two actions open the
 * sales contact page and the web console through the URL opener, and the console address comes
 * from the testing-mode value provider.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ZalroLia.Concrete.UIControllers
{
    [ExcludeFromCodeCoverage]
    public class MessageBoxInsufficientLicenseController : CustomMessageBoxBaseController<IMessageBoxInsufficientLicenseView>, IMessageBoxInsufficientLicenseController
    {
        private readonly ITestingModeAdjustedValueProvider testingModeAdjustedValueProvider;
        private readonly IUrlOpener urlOpener;

        public MessageBoxInsufficientLicenseController(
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
            ITestingModeAdjustedValueProvider testingModeAdjustedValueProvider,
            IUrlOpener urlOpener)
            : base(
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
            this.testingModeAdjustedValueProvider = testingModeAdjustedValueProvider;
            this.urlOpener = urlOpener;
        }

        /// <summary>
        /// Every button number, including ones the view does not have, maps to OK, so this dialog
        /// reports no other choice.
        /// </summary>
        protected override DialogResult GetDialogResultFromButtonSelected(int buttonNumber)
        {
            return DialogResult.OK;
        }

        public DialogResult ShowModal(IWin32Window parent, AdPlanTypes subscriptionPlanType, bool enforceLicenseLimits, MessageBoxIcon icon)
        {
            ViewContext.Text = "Garsavia for Active Directory";
            // Only the enterprise plan shows the enterprise message; every other plan value hides
            // it.
            ViewContext.SetShowEnterpriseMessage(subscriptionPlanType == AdPlanTypes.ENTERPRISE);

            if (enforceLicenseLimits) {
                // Appends to whatever text the label already holds, after a CRLF line break,
                // rather than replacing it.
                ViewContext.LabelInsufficientLicenseHeader.Text = ViewContext.LabelInsufficientLicenseHeader.Text + "\r\nNot all users will be protected.";
            }

            // The MessageBoxIcon value is converted by the base class before the view receives it,
            // since the view takes the converted icon.
            var iconValue = ConvertMessageBoxIconToSystemIcon(icon);
            ViewContext.SetIcon(iconValue);

            // Everything is configured before this blocking call, which returns the view's result
            // once the dialog closes.
            return ViewContext.ShowModal(parent);
        }

        public void OpenContactSales()
        {
            urlOpener.OpenUrl("https://www.vendor.example/contact-us");
        }

        public void OpenWebCustomerConsole()
        {
            // The address is computed by the provider each time this runs, rather than taken from
            // a fixed string like the sales link.
            var url = testingModeAdjustedValueProvider.GetFullUrlForWebConsole();
            urlOpener.OpenUrl(url);
        }
    }
}
