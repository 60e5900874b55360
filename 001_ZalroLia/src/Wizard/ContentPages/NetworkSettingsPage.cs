/*
 * Hosts the network settings control as a wizard page and as a view, exposing its inner controls
 * and values through the view interface so a controller can read and write them. The constructor
 * wires control events to handlers that forward to the controller, wraps the save and revert
 * buttons, and then hands itself to the controller as its view. Settings are loaded once the
 * window handle exists, and loading or saving against the wizard's composite settings is passed to
 * the controller. On disposal the page disposes the controller and breaks the link between them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Models;
using ZalroLia.Pages.ContentControls;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using ComboBox = System.Windows.Forms.ComboBox;

namespace ZalroLia.Wizard.ContentPages
{
    public partial class NetworkSettingsPage : UserControl, IWizardPageContent, INetworkSettingsPageView
    {
        /// <summary>
        /// Not readonly because OnDisposed sets it to null.
        /// </summary>
        private INetworkSettingsPageController controller;
        private readonly IOpener<WebHelpDocsType> webHelpDocOpener;

        public event EventHandler ValidationExecuted;

        /// <summary>
        /// Has no setter and starts true, so every check on it in this class passes.
        /// </summary>
        public bool IsValid { get; } = true;

        /// <summary>
        /// Determines the type of content on this page. 
        /// </summary>
        public PageContentType ContentType
        {
            get { return PageContentType.NetworkSettings; }
        }

        /// <summary>
        /// These getters pass through the inner control's own abstractions, so the controller never
        /// touches the WinForms types directly.
        /// </summary>
        public IControl NumericUpDownTimeout
        {
            get { return networkSettings.NumericUpDownTimeout; }
        }

        public IControl TextBoxProxyAddress
        {
            get { return networkSettings.TextBoxProxyAddress; }
        }

        public IControl TextBoxProxyPort
        {
            get { return networkSettings.TextBoxProxyPort; }
        }

        public IControl TextBoxProxyUser
        {
            get { return networkSettings.TextBoxProxyUser; }
        }

        public IControl TextBoxProxyPassword
        {
            get { return networkSettings.TextBoxProxyPassword; }
        }

        public IControl ButtonTestGarsaviaApiConnection
        {
            get { return networkSettings.ButtonTestGarsaviaApiConnection; }
        }

        public IControl LabelTestGarsaviaApiConnectionStatus
        {
            get { return networkSettings.LabelTestGarsaviaApiConnectionStatus; }
        }

        public IControl ButtonSave { get; }

        public IControl ButtonRevert { get; }

        /// <summary>
        /// Read from the save button's state: the designer creates it disabled, so this starts
        /// false until something enables the button.
        /// </summary>
        public bool HasUnsavedChanges
        {
            get { return buttonSave.Enabled; }
        }

        public UserControl AsUserControl
        {
            get { return this; }
        }

        public bool CanGoBack
        {
            get { return IsValid; }
        }

        public int TimeoutValue
        {
            get => networkSettings.TimeoutValue;
            // Writes straight into the inner control; the designer gives it a starting value of
            // 20000.
            set => networkSettings.TimeoutValue = value;
        }

        public string GarsaviaApiEndpoint
        {
            get => networkSettings.GarsaviaApiEndpoint;
            set => networkSettings.GarsaviaApiEndpoint = value;
        }

        public bool GarsaviaApiBypassProxy
        {
            get => networkSettings.GarsaviaApiBypassProxy;
            set => networkSettings.GarsaviaApiBypassProxy = value;
        }

        public NetworkSettingsPage(INetworkSettingsPageController controller, IOpener<WebHelpDocsType> webHelpDocOpener)
        {
            this.controller = controller;
            this.webHelpDocOpener = webHelpDocOpener;

            InitializeComponent();

            this.HandleCreated += NetworkSettingsPage_HandleCreated;
            this.Disposed += OnDisposed;

            networkSettings.SettingChanged += NetworkSettings_SettingChanged;
            networkSettings.OpenWebHelp += OnOpenWebHelpNetworkSettings;
            networkSettings.TestGarsaviaApiConnection += NetworkSettings_TestGarsaviaApiConnection;
            networkSettings.UseDefaultGarsaviaApiEndpoint += NetworkSettingsOnUseDefaultGarsaviaApiEndpoint;

            //These two prevent external classes from having to know the underlying implementation of the controls used
            ButtonSave = new ControlAbstraction<Button>(buttonSave);
            ButtonRevert = new ControlAbstraction<Button>(buttonRevert);

            // Set last, so every view property the controller may read, including the wrapped
            // buttons, is already assigned when it receives the view.
            this.controller.ViewContext = this;
        }

        /// <summary>
        /// Called to save settings
        /// </summary>
        public bool SaveChanges(bool wait = false)
        {
            if (!IsValid)
                return false;

            controller.SaveSettings();
            return true;
        }

        /// <summary>
        /// Allows the user to revert from having made changes
        /// </summary>
        public void RevertChanges()
        {
            // The parameterless overload is used, unlike LoadSettings, which passes the wizard's
            // composite settings.
            controller.LoadSettings();
        }

        //generic load settings. Delegates to the controller to perform the work
        public void LoadSettings(GarsaviaForAdCompositeSettings settings)
        {
            controller.LoadSettings(settings);
        }

        //generic save settings. Delegates to the controller to perform the work
        public bool SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
        {
            if (!IsValid)
                return false;

            controller.SaveSettings(settings, direction);
            return true;
        }

        public void ConfigureForWizard(PageContentType contentType)
        {
            controller.ConfigureForWizard();
        }

        public void InvokeAsync(Action action)
        {
            // Lets the controller run an action through this control's DoInvokeAsync helper
            // without holding a Control itself.
            this.DoInvokeAsync(action);
        }

        public void Invoke(Action action)
        {
            this.DoInvoke(action);
        }

        #region Event Handlers

        /// <summary>
        /// Called when the underlying Handle is actually created. 
        /// We initialize information in this method because it 
        /// requires working with controls which have been invoked at least once,
        /// otherwise we get cross thread exceptions (because the control 
        /// hasn't been initialized for cross thread transactions
        /// </summary>
        private void NetworkSettingsPage_HandleCreated(object sender, EventArgs e)
        {
            // Unsubscribes first, so the load and validation below run once even if the handle is
            // created again.
            this.HandleCreated -= NetworkSettingsPage_HandleCreated;

            // Loads the saved values into the controls, then tells listeners validation has run;
            // IsValid is always true here.
            RevertChanges();
            ValidationExecuted?.Invoke(this, EventArgs.Empty);
        }

        private void OnDisposed(object sender, EventArgs e)
        {
            this.Disposed -= OnDisposed;

            // Disposes the controller before clearing its back-reference to this view and dropping
            // the field.
            controller.Dispose();
            controller.ViewContext = null;
            controller = null;
        }

        private void buttonRevert_Click(object sender, EventArgs e)
        {
            // The revert button and the handle-created path share RevertChanges, so both reload
            // the same way.
            RevertChanges();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // The bool result of SaveChanges is ignored here.
            SaveChanges();
        }

        private void NetworkSettings_SettingChanged(object sender, EventArgs e)
        {
            // Every edit in the inner control only marks the controller dirty; nothing is saved
            // until the save button or the wizard calls a save method.
            controller.MarkDirty();
        }

        private void OnOpenWebHelpNetworkSettings(object sender, EventArgs e)
        {
            // Uses the opener passed to the constructor, with the network settings help topic.
            webHelpDocOpener.Open(WebHelpDocsType.NetworkSettings);
        }

        private void NetworkSettings_TestGarsaviaApiConnection(object sender, EventArgs e)
        {
            // The test runs in the controller, which reports back through the status label it
            // reads from this view.
            controller.TestGarsaviaApiConnection();
        }

        private void NetworkSettingsOnUseDefaultGarsaviaApiEndpoint(object sender, EventArgs e)
        {
            controller.UseDefaultGarsaviaApiEndpoint();
        }

        #endregion
    }
}
