/*
 * Hosts the password policy settings control as a wizard page and exposes each policy option as a
 * property that reads and writes the same value on that control, so an injected controller can
 * move values between stored settings and the UI. The constructor builds the controls, gives the
 * controller this page as its view, and forwards only two inner events, SettingChanged and
 * OpenWebHelp. The first load is started by controller.PageLoaded when the handle is created.
 * Validation messages use this page's own ToolTip, placed just below the control concerned. Saving
 * is gated on controller.IsValid, and disposal tears down the controller and clears the link to
 * it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using ZalroLia.Pages.ContentControls;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Wizard.ContentPages
{
    public partial class PasswordPolicySettingsPage : UserControl, IWizardPageContent, IPasswordPoliciesPageView
    {
        /// <summary>
        /// Not readonly because OnDisposed sets it to null.
        /// </summary>
        private IPasswordPoliciesPageController controller;
        private readonly IOpener<WebHelpDocsType> webHelpDocOpener;

        public event EventHandler ValidationExecuted;

        public PasswordPolicySettingsPage(IPasswordPoliciesPageController controller, IOpener<WebHelpDocsType> webHelpDocOpener)
        {
            // Here InitializeComponent runs before the controller is stored, so every inner
            // control already exists when the controller receives its view.
            InitializeComponent();
            HandleCreated += PasswordPolicySettingsPage_HandleCreated;
            Disposed += OnDisposed;

            this.controller = controller;
            this.webHelpDocOpener = webHelpDocOpener;
            this.controller.ViewContext = this;

            HookEvents();
        }

        public PageContentType ContentType => PageContentType.PasswordPolicySettings;

        public UserControl AsUserControl => this;

        /// <summary>
        /// The only inner control exposed as an IControl. The other options are exposed as plain
        /// bool or int values.
        /// </summary>
        public IControl NumericUpDownMinimumPasswordLength => passwordPolicySettings.NumericUpDownMinimumPasswordLength;

        public bool IsValid => controller.IsValid;
        public bool CanGoBack => IsValid;

        public bool HasUnsavedChanges => controller.IsDirty;

        /// <summary>
        /// Every property from here to MaximumPasswordLength is a direct pass-through. The designer
        /// starting values include RejectCommonPasswords true and
        /// RepeatingCharacterBlockingMaxAllowed 3.
        /// </summary>
        public bool RequireOneLowercaseChar
        {
            get => passwordPolicySettings.RequireOneLowercaseChar;
            set => passwordPolicySettings.RequireOneLowercaseChar = value;
        }

        public bool RequireOneUppercaseChar
        {
            get => passwordPolicySettings.RequireOneUppercaseChar;
            set => passwordPolicySettings.RequireOneUppercaseChar = value;
        }

        public bool RequireOneNumber
        {
            get => passwordPolicySettings.RequireOneNumber;
            set => passwordPolicySettings.RequireOneNumber = value;
        }

        public bool RequireOneSymbol
        {
            get => passwordPolicySettings.RequireOneSymbol;
            set => passwordPolicySettings.RequireOneSymbol = value;
        }

        public bool RejectCommonPasswords
        {
            get => passwordPolicySettings.RejectCommonPasswords;
            set => passwordPolicySettings.RejectCommonPasswords = value;
        }

        public bool FuzzyPasswordMatching
        {
            get => passwordPolicySettings.FuzzyPasswordMatching;
            set => passwordPolicySettings.FuzzyPasswordMatching = value;
        }

        public bool RootPasswordDetection
        {
            get => passwordPolicySettings.RootPasswordDetection;
            set => passwordPolicySettings.RootPasswordDetection = value;
        }

        public bool UserDisplayNameBlocking
        {
            get => passwordPolicySettings.UserDisplayNameBlocking;
            set => passwordPolicySettings.UserDisplayNameBlocking = value;
        }

        public bool UserNameBlocking
        {
            get => passwordPolicySettings.UserNameBlocking;
            set => passwordPolicySettings.UserNameBlocking = value;
        }

        public bool UserEmailBlocking
        {
            get => passwordPolicySettings.UserEmailBlocking;
            set => passwordPolicySettings.UserEmailBlocking = value;
        }

        public bool RepeatingCharacterBlockingEnabled
        {
            get => passwordPolicySettings.RepeatingCharacterBlockingEnabled;
            set => passwordPolicySettings.RepeatingCharacterBlockingEnabled = value;
        }

        public Int32 RepeatingCharacterBlockingMaxAllowed
        {
            get => passwordPolicySettings.RepeatingCharacterBlockingMaxAllowed;
            set => passwordPolicySettings.RepeatingCharacterBlockingMaxAllowed = value;
        }

        public bool EnablePasswordSimilarityBlocking
        {
            get => passwordPolicySettings.EnablePasswordSimilarityBlocking;
            set => passwordPolicySettings.EnablePasswordSimilarityBlocking = value;
        }

        /// <summary>
        /// The page-level name differs from the control's. This reads and writes the control's
        /// MinimumRequiredDistance, which starts at 1 in the designer.
        /// </summary>
        public Int32 PasswordSimilarityMinimumRequiredDistance
        {
            get => passwordPolicySettings.MinimumRequiredDistance;
            set => passwordPolicySettings.MinimumRequiredDistance = value;
        }

        /// <summary>
        /// Maps to the control's NormalizePasswordFirst.
        /// </summary>
        public bool PasswordSimilarityNormalizePasswordFirst
        {
            get => passwordPolicySettings.NormalizePasswordFirst;
            set => passwordPolicySettings.NormalizePasswordFirst = value;
        }
        public bool MinimumPasswordLengthEnabled
        {
            get => passwordPolicySettings.MinimumPasswordLengthEnabled;
            set => passwordPolicySettings.MinimumPasswordLengthEnabled = value;
        }

        /// <summary>
        /// The designer starts this at 1 and MaximumPasswordLength at 256, with both Enabled flags
        /// off.
        /// </summary>
        public int MinimumPasswordLength
        {
            get => passwordPolicySettings.MinimumPasswordLength;
            set => passwordPolicySettings.MinimumPasswordLength = value;
        }

        public bool MaximumPasswordLengthEnabled
        {
            get => passwordPolicySettings.MaximumPasswordLengthEnabled;
            set => passwordPolicySettings.MaximumPasswordLengthEnabled = value;
        }

        public int MaximumPasswordLength
        {
            get => passwordPolicySettings.MaximumPasswordLength;
            set => passwordPolicySettings.MaximumPasswordLength = value;
        }

        public void FireValidationExecuted()
        {
            ValidationExecuted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Attaches the text to the underlying WinForms control through AsControl, so it appears on
        /// hover until ClearToolTip removes it.
        /// </summary>
        public void SetToolTipText(IControl control, string text)
        {
            toolTipValidationIssues.SetToolTip(control.AsControl, text);
        }

        /// <summary>
        /// Focuses the control, then converts its parent-relative Location to this page's client
        /// coordinates and moves down by its height so the tip sits under its bottom edge. The
        /// point argument is an extra offset. Example: a control 20 high at (10,20) in a parent
        /// whose client origin lies at (100,50) on the page gives (110,70) and then (110,90); with
        /// point (5,0) the tip shows at (115,90) for duration milliseconds.
        /// </summary>
        public void ShowToolTip(IControl control, Point point, string text, int duration)
        {
            control.AsControl.Focus();
            Point p = PointToClient(control.AsControl.Parent.PointToScreen(control.Location));
            p.Y += control.Height;
            toolTipValidationIssues.Show(text, this, new Point(p.X + point.X, p.Y + point.Y), duration);
        }

        /// <summary>
        /// Removes every tooltip text set through SetToolTipText.
        /// </summary>
        public void ClearToolTip()
        {
            toolTipValidationIssues.RemoveAll();
        }

        public bool SaveChanges(bool wait = false)
        {
            if (!IsValid)
            {
                return false;
            }
            controller.SaveSettings();
            return true;
        }

        public void RevertChanges()
        {
            controller.LoadSettings();
        }

        public void LoadSettings(GarsaviaForAdCompositeSettings settings)
        {
            controller.LoadSettings(settings);
        }

        /// <summary>
        /// If the page is invalid, this returns false without saving. Otherwise it saves and then
        /// returns IsValid read again, which can be false if saving changed the controller's
        /// validity. SaveChanges, by contrast, returns true after saving.
        /// </summary>
        public bool SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
        {
            if (!IsValid)
            {
                return false;
            }
            controller.SaveSettings(settings, direction);
            return IsValid;
        }

        /// <summary>
        /// The page needs no wizard-specific setup, so this does nothing.
        /// </summary>
        public void ConfigureForWizard(PageContentType contentType)
        {
        }

        public void InvokeAsync(Action action)
        {
            this.DoInvokeAsync(action);
        }

        public void Invoke(Action action)
        {
            this.DoInvoke(action);
        }

        #region Events

        /// <summary>
        /// Same teardown order as the monitored-entities page: the controller is disposed while it
        /// still has its view, and then the link is cleared.
        /// </summary>
        private void OnDisposed(object sender, EventArgs e)
        {
            Disposed -= OnDisposed;
            controller.Dispose();
            controller.ViewContext = null;
            controller = null;
        }

        /// <summary>
        /// Changes to any option reach the controller as a single SettingChanged call, with no
        /// detail about which option changed.
        /// </summary>
        private void HookEvents()
        {
            passwordPolicySettings.SettingChanged += PasswordPolicySettings_SettingChanged;
            passwordPolicySettings.OpenWebHelp += OnOpenWebHelp;
        }

        private void PasswordPolicySettings_SettingChanged(object sender, EventArgs e)
        {
            controller.SettingChanged();
        }

        /// <summary>
        /// Runs once, because the handler unsubscribes before it asks the controller to load the
        /// page.
        /// </summary>
        private void PasswordPolicySettingsPage_HandleCreated(object sender, EventArgs e)
        {
            HandleCreated -= PasswordPolicySettingsPage_HandleCreated;
            controller.PageLoaded();
        }

        /// <summary>
        /// The help topic is fixed to the password policy setup page.
        /// </summary>
        private void OnOpenWebHelp(object sender, EventArgs e)
        {
            webHelpDocOpener.Open(WebHelpDocsType.SetupPasswordPolicies);
        }

        #endregion //Events
    }
}
