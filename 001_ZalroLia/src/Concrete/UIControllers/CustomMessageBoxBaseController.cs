/*
 * Gives custom message-box dialog controllers a shared close path and icon mapping. The subclass
 * turns a clicked button number into a DialogResult, this class stores it on the view and closes
 * the view, and a helper maps message-box icon values to system icons.
 */
namespace ZalroLia.Concrete.UIControllers
{
    using System.Drawing;
    using System.Windows.Forms;
    using global::ZalroLia.Abstract;
    using global::ZalroLia.Abstract.UIControllers;
    using global::ZalroLia.Abstract.UIViews;
    using global::GarsaviaSharedCode.Abstract;
    using global::GarsaviaSharedCode.Abstract.DataStorage;
    using global::GarsaviaSharedCode.Abstract.DotNetFramework;
    using global::GarsaviaSharedCode.Abstract.WebComms;

    public abstract class CustomMessageBoxBaseController<TView> : BasePageController<TView>, ICustomMessageBoxController<TView>
        where TView : class, ICustomMessageBoxView
    {
        protected CustomMessageBoxBaseController(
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

        /// <summary>
        /// The result is assigned before Close, so it is already on the view when the dialog closes
        /// and can be read by whoever showed it.
        /// </summary>
        public void CloseModal(int buttonNumber)
        {
            ViewContext.DialogResult = GetDialogResultFromButtonSelected(buttonNumber);
            ViewContext.Close();
        }

        /// <summary>
        /// Error and Stop share Hand's value, and Warning shares Exclamation's, so they take those
        /// cases too. Asterisk, which shares Information's value, None and any unlisted value all
        /// get the information icon.
        /// </summary>
        protected static Icon ConvertMessageBoxIconToSystemIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Hand:
                    return SystemIcons.Error;
                case MessageBoxIcon.Question:
                    return SystemIcons.Question;
                case MessageBoxIcon.Exclamation:
                    return SystemIcons.Warning;
                case MessageBoxIcon.Asterisk:
                case MessageBoxIcon.None:
                default:
                    return SystemIcons.Information;
            }
        }

        /// <summary>
        /// Each subclass decides what its button numbers mean and which DialogResult each one
        /// yields.
        /// </summary>
        protected abstract DialogResult GetDialogResultFromButtonSelected(int buttonNumber);
    }
}
