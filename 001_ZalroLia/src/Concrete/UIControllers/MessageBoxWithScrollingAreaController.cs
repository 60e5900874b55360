/*
 * Shows a modal message in a scrolling text box with a caption, an icon and a single OK button.
 * Button numbers reported by the view are mapped back to the dialog results stored when the dialog
 * was set up. Only the one-button OK layout is configured here.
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

namespace ZalroLia.Concrete.UIControllers
{
    [ExcludeFromCodeCoverage]
    public class MessageBoxWithScrollingAreaController : CustomMessageBoxBaseController<IMessageBoxWithScrollingAreaView>, IMessageBoxWithScrollingAreaController
    {
        /// <summary>
        /// Results returned for buttons 1 and 2, stored during setup and read when the view reports
        /// a button. Button 2 is hidden in ShowModalOk, and its result keeps the enum default,
        /// DialogResult.None.
        /// </summary>
        private DialogResult button1DialogResult;
        private DialogResult button2DialogResult;

        public MessageBoxWithScrollingAreaController(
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
        }

        public DialogResult ShowModalOk(IWin32Window parent, string message, MessageBoxIcon icon)
        {
            ViewContext.Text = "Garsavia for Active Directory";

            // Stored before showing so that pressing button 1 maps back to OK through
            // GetDialogResultFromButtonSelected.
            button1DialogResult = DialogResult.OK;
            ViewContext.Button1.Text = "OK";
            ViewContext.Button1.Visible = true;
            // Hiding button 2 leaves OK as the only visible button.
            ViewContext.Button2.Visible = false;

            ViewContext.TextBoxMessage.Text = message;

            // The icon is converted by the base class before the view receives it.
            var iconValue = ConvertMessageBoxIconToSystemIcon(icon);
            ViewContext.SetIcon(iconValue);

            return ViewContext.ShowModal(parent);
        }

        /// <summary>
        /// Button numbers other than 1 and 2, for example 0 or 3, give DialogResult.None.
        /// </summary>
        protected override DialogResult GetDialogResultFromButtonSelected(int buttonNumber)
        {
            switch (buttonNumber)
            {
                case 1:
                    return button1DialogResult;
                case 2:
                    return button2DialogResult;
            }
            return DialogResult.None;
        }
    }
}
