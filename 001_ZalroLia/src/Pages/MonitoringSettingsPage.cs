/*
 * A WinForms user control that serves as the view for monitoring settings. It does little on its
 * own: each value property reads or writes a control on one of the tab pages, each child change
 * event goes to the controller, and the controller calls back through methods such as
 * EnableMonitoringControls or ShowValidationToolTip. The constructor must call InitializeComponent
 * before it wraps the buttons, and it must set controller.ViewContext before HookEvents. The
 * controller's PageLoaded runs once, when the control first gets a window handle. Saving happens
 * only while the controller reports the page as valid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Models;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace ZalroLia.Pages
{
    public partial class MonitoringSettingsPage : UserControl, IWizardPageContent, ISaveablePage, IMonitoringSettingsPageView
    {
        /// <summary>
        /// The controller holds the settings state: HasUnsavedChanges and IsValid are read from it,
        /// and every change in the UI is reported to it.
        /// </summary>
        private readonly IMonitoringSettingsPageController controller;

        public MonitoringSettingsPage(IMonitoringSettingsPageController controller)
        {
            this.controller = controller;
            
            // This must come before the button wrappers below, because btnSave and btnRevert are
            // null until InitializeComponent creates them.
            InitializeComponent();
            
            // PageLoaded waits for a window handle instead of running here, so the controller's
            // first load runs only once the control is realised.
            this.HandleCreated += MonitoringSettingsPage_HandleCreated;

            // The controller reaches the buttons only through these IControl wrappers. The
            // designer creates both buttons disabled, so they stay greyed until the controller
            // enables them.
            ButtonSave = new ControlAbstraction<Button>(btnSave);
            ButtonRevert = new ControlAbstraction<Button>(btnRevert);

            // This is set before HookEvents, so the view is already attached when the first child
            // event reaches the controller.
            this.controller.ViewContext = this;
            
            HookEvents();
        }

        #region Public Properties
        /// <summary>
        /// This is raised only through FireValidationExecuted.
        /// </summary>
        public event EventHandler ValidationExecuted;

        /// <summary>
        /// The dirty state comes from the controller rather than from comparing control values, so
        /// the Save and Revert states follow whatever the controller tracks.
        /// </summary>
        public bool HasUnsavedChanges { get => controller.IsDirty; }
        public UserControl AsUserControl { get => this; }
        public bool IsValid { get => controller.IsValid; }
        /// <summary>
        /// Going back in the wizard is allowed only while the settings validate.
        /// </summary>
        public bool CanGoBack { get => IsValid; }

        public IControl ButtonSave { get; }
        public IControl ButtonRevert { get; }
        /// <summary>
        /// These expose controls inside the Admin Notifications tab so the controller can enable
        /// them, read them and attach tooltips without knowing the layout.
        /// </summary>
        public IControl TextBoxNotificationEmailAddresses { get => adminNotificationSettings.TextBoxNotificationEmailAddresses; }
        public IControl LabelValidating { get => adminNotificationSettings.LabelValidating; }
        public IControl CheckBoxPeriodicSummary { get => adminNotificationSettings.CheckBoxPeriodicSummary; }
        public IControl ComboBoxPeriodicSummaryPeriod { get => adminNotificationSettings.ComboBoxPeriodicSummaryPeriod; }

        /// <summary>
        /// Each value property from here on reads or writes a child control directly and keeps no
        /// copy. The values are always whatever the tab pages currently show.
        /// </summary>
        public bool PeriodicSummaryEmailEnabled
        {
            get => adminNotificationSettings.PeriodicSummaryEmailEnabled;
            set => adminNotificationSettings.PeriodicSummaryEmailEnabled = value;
        }

        public JobSchedule PeriodicSummaryEmailPeriod
        {
            get => adminNotificationSettings.PeriodicSummaryEmailPeriod;
            set => adminNotificationSettings.PeriodicSummaryEmailPeriod = value;
        }

        public IControl CustomDictionaryEdit { get => customPasswordDictionarySettings.CustomDictionaryEdit; }

        public bool EnforceOnPasswordReset
        {
            get => passwordChangeSettings.EnforceOnPasswordReset;
            set => passwordChangeSettings.EnforceOnPasswordReset = value;
        }

        public bool RejectCommonPasswords
        {
            get => passwordChangeSettings.RejectCommonPasswords;
            set => passwordChangeSettings.RejectCommonPasswords = value;
        }

        public bool FuzzyPasswordMatching
        {
            get => passwordChangeSettings.FuzzyPasswordMatching;
            set => passwordChangeSettings.FuzzyPasswordMatching = value;
        }        
        
        public bool UserDisplayNameBlocking
        {
            get => passwordChangeSettings.UserDisplayNameBlocking;
            set => passwordChangeSettings.UserDisplayNameBlocking = value;
        }

        public bool UserNameBlocking
        {
            get => passwordChangeSettings.UserNameBlocking;
            set => passwordChangeSettings.UserNameBlocking = value;
        }

        public bool UserEmailBlocking
        {
            get => passwordChangeSettings.UserEmailBlocking;
            set => passwordChangeSettings.UserEmailBlocking = value;
        }

        public bool RootPasswordDetection
        {
            get => passwordChangeSettings.RootPasswordDetection;
            set => passwordChangeSettings.RootPasswordDetection = value;
        }


        /// <summary>
        /// The tab-switch handler also reads this to decide whether password similarity blocking
        /// may stay on.
        /// </summary>
        public bool MonitoringEnabled
        {
            get => passwordMonitoringSettings.MonitoringEnabled;
            set => passwordMonitoringSettings.MonitoringEnabled = value;
        }

        /// <summary>
        /// The designer starts this at -1.
        /// </summary>
        public int RemediationActionIndex 
        {
            get => passwordMonitoringSettings.RemediationActionIndex;
            set => passwordMonitoringSettings.RemediationActionIndex = value;
        }

        public int RemediationDelay 
        {
            get => passwordMonitoringSettings.RemediationDelay;
            set => passwordMonitoringSettings.RemediationDelay = value;
        }

        public bool RemediationDelayVisible
        {
            get => passwordMonitoringSettings.RemediationDelayVisible;
            set => passwordMonitoringSettings.RemediationDelayVisible = value;
        }

        public bool ValidationTimerEnabled
        {
            get => adminNotificationSettings.ValidationTimerEnabled;
            set => adminNotificationSettings.ValidationTimerEnabled = value;
        }

        public bool NotifyAccountUser
        {
            get => passwordMonitoringSettings.NotifyAccountUser;
            set => passwordMonitoringSettings.NotifyAccountUser = value;
        }

        public string DelegateServer
        {
            get => passwordMonitoringSettings.DelegateServer;
            set => passwordMonitoringSettings.DelegateServer = value;
        }

        public bool CustomPasswordDictionaryEnabled 
        {
            get => customPasswordDictionarySettings.CustomPasswordDictionaryEnabled;
            set => customPasswordDictionarySettings.CustomPasswordDictionaryEnabled = value;
        }

        public IEnumerable<string> CustomPasswordDictionaryEntries 
        {
            get => customPasswordDictionarySettings.CustomPasswordDictionaryEntries;
            set => customPasswordDictionarySettings.CustomPasswordDictionaryEntries = value;
        }

        public bool EnablePasswordSimilarityBlocking
        {
            get => passwordChangeSettings.EnablePasswordSimilarityBlocking;
            set => passwordChangeSettings.EnablePasswordSimilarityBlocking = value;
        }

        /// <summary>
        /// This maps to MinimumRequiredDistance on the Password Changes control. The designer sets
        /// it to 1.
        /// </summary>
        public int PasswordSimilarityMinimumRequiredDistance
        {
            get => passwordChangeSettings.MinimumRequiredDistance;
            set => passwordChangeSettings.MinimumRequiredDistance = value;
        }

        public bool PasswordSimilarityNormalizePasswordFirst
        {
            get => passwordChangeSettings.NormalizePasswordFirst;
            set => passwordChangeSettings.NormalizePasswordFirst = value;
        }

        public bool EnsureNistCompliance
        {
            get => otherSettings.EnsureNistComplianceChecked;
            set => otherSettings.EnsureNistComplianceChecked = value;
        }

        public bool DisableSystemPasswordCredProvider
        {
            get => clientSettings.DisableSystemPasswordCredProviderChecked;
            set => clientSettings.DisableSystemPasswordCredProviderChecked = value;
        }

        public bool DisableGarsaviaPasswordCredProvider
        {
            get => clientSettings.DisableGarsaviaPasswordCredProviderChecked;
            set => clientSettings.DisableGarsaviaPasswordCredProviderChecked = value;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Does nothing. The designer part's Dispose releases components.
        /// </summary>
        public void BeforeDispose() { }

        public void ConfigureForWizard(PageContentType contentType)
        {
            controller.ConfigureForWizard(contentType);
        }

        /// <summary>
        /// Returns false without touching storage when the controller says the settings are
        /// invalid. Otherwise it calls SaveSettings and returns true, meaning only that the save
        /// was requested.
        /// </summary>
        public bool SaveChanges(bool wait = false)
        {
            if (!this.IsValid)
            {
                return false;
            }

            controller.SaveSettings();
            return true;
        }

        public void SetKnownServers(IEnumerable<GarsaviaAdServer> servers)
        {
            this.passwordMonitoringSettings.SetKnownServers(servers);
        }

        /// <summary>
        /// Reloads the settings through the controller, which overwrites any unsaved edits in the
        /// tab pages.
        /// </summary>
        public void RevertChanges()
        {
            controller.LoadSettings();
        }

        /// <summary>
        /// Enabling the checkbox also checks it, so the box is always ticked when it becomes
        /// available.
        /// </summary>
        public void EnableDisableSystemPasswordCredProviderCheckbox()
        {
            clientSettings.DisableSystemPasswordCredProvider.Enabled = true;
            clientSettings.DisableSystemPasswordCredProviderChecked = true;
        }

        /// <summary>
        /// This clears the tick before disabling the box, so a greyed checkbox is never left
        /// checked.
        /// </summary>
        public void DisableDisableSystemPasswordCredProviderCheckbox()
        {
            clientSettings.DisableSystemPasswordCredProviderChecked = false;
            clientSettings.DisableSystemPasswordCredProvider.Enabled = false;
        }

        /// <summary>
        /// These enable/disable pairs pass straight to the child control that owns the affected
        /// controls. The controller decides when each one is called.
        /// </summary>
        public void DisableMonitoringControls()
        {
            passwordMonitoringSettings.DisableMonitoringControls();
        }

        public void EnableMonitoringControls()
        {
            passwordMonitoringSettings.EnableMonitoringControls();
        }

        public void DisableCustomDictionaryControls()
        {
            customPasswordDictionarySettings.DisableCustomDictionaryControls();
        }

        public void EnableCustomDictionaryControls()
        {
            customPasswordDictionarySettings.EnableCustomDictionaryControls();
        }

        public void EnablePasswordSimilarityBlockingControls()
        {
            this.passwordChangeSettings.EnablePasswordSimilarityOptions();
        }

        public void DisablePasswordSimilarityBlockingControls()
        {
            this.passwordChangeSettings.DisablePasswordSimilarityOptions();
        }

        /// <summary>
        /// All tooltip calls go to the Admin Notifications control, whichever IControl they target.
        /// </summary>
        public void SetValidationToolTipText(IControl control, string text)
        {
            adminNotificationSettings.SetValidationToolTipText(control, text);
        }

        public void ShowValidationToolTip(IControl control, Point point, int duration, string text)
        {
            adminNotificationSettings.ShowValidationToolTip(control, point, duration, text);
        }

        public void ClearToolTip()
        {
            adminNotificationSettings.ClearToolTip();
        }

        /// <summary>
        /// Lets the controller raise ValidationExecuted with this page as sender. The
        /// null-conditional call does nothing when there are no subscribers.
        /// </summary>
        public void FireValidationExecuted()
        {
            ValidationExecuted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hands the action to DoBeginInvoke and returns its IAsyncResult. Invoke below uses
        /// DoInvoke instead.
        /// </summary>
        public IAsyncResult InvokeAsync(Action action)
        {
            return this.DoBeginInvoke(action);
        }

        public void Invoke(Action action)
        {
            this.DoInvoke(action);
        }
        #endregion

        /// <summary>
        /// Handler names do not always match their source. adminNotificationSettings.SettingChanged
        /// uses PasswordChangeSettings_SettingChanged, and the client-settings checkbox uses
        /// OtherSettingsOnDisableGarsaviaPasswordCredProviderCheckedChanged. Because each handler
        /// only forwards to the controller, what matters is which controller method it calls.
        /// </summary>
        private void HookEvents()
        {
            passwordChangeSettings.SettingChanged += PasswordChangeSettings_SettingChanged;
            passwordChangeSettings.EnablePasswordSimilarityBlockingChanged += PasswordSimilarityBlockingSettings_EnablePasswordSimilarityBlockingChanged;

            passwordMonitoringSettings.SettingChanged += PasswordMonitoringSettings_SettingChanged;
            passwordMonitoringSettings.MonitoringEnabledChanged += PasswordMonitoringSettings_MonitoringEnabledChanged;

            // Admin notification changes share the same generic SettingChanged path as the other
            // tabs. Email text changes and validation-timer expiry get their own controller calls.
            adminNotificationSettings.SettingChanged += PasswordChangeSettings_SettingChanged;
            adminNotificationSettings.NotificationEmailsChanged += PasswordMonitoringSettings_NotificationEmailsChanged;
            adminNotificationSettings.ValidationTimerExpired += PasswordMonitoringSettings_ValidationTimerExpired;

            // The email buttons are raised by the Continuous Password Protection control, not by
            // the Admin Notifications one.
            passwordMonitoringSettings.CustomizeEmailClicked += PasswordMonitoringSettings_CustomizeEmailClicked;
            passwordMonitoringSettings.SendTestEmailClicked += PasswordMonitoringSettings_SendTestEmailClicked;

            customPasswordDictionarySettings.CustomDictionaryEnabledChanged += CustomPasswordDictionarySettings_CustomDictionaryEnabledChanged;
            customPasswordDictionarySettings.SettingChanged += CustomPasswordDictionarySettings_SettingChanged;
               
            otherSettings.SettingChanged += OtherSettings_SettingChanged;
            clientSettings.DisableGarsaviaPasswordCredProviderCheckedChanged += OtherSettingsOnDisableGarsaviaPasswordCredProviderCheckedChanged;
            clientSettings.SettingChanged += ClientSettingsOnSettingChanged;
        }

        private void ClientSettingsOnSettingChanged(object sender, EventArgs e)
        {
            controller.SettingChanged();
        }

        private void OtherSettingsOnDisableGarsaviaPasswordCredProviderCheckedChanged(object sender, EventArgs e)
        {
            controller.DisableGarsaviaPasswordCredProviderChanged();
        }

        private void OtherSettings_SettingChanged(object sender, EventArgs e)
        {
            controller.SettingChanged();
        }

        private void PasswordMonitoringSettings_SendTestEmailClicked(object sender, EventArgs e)
        {
            controller.SendTestEmailClicked();
        }

        private void PasswordMonitoringSettings_CustomizeEmailClicked(object sender, EventArgs e)
        {
            controller.CustomizeEmailClicked();
        }

        /// <summary>
        /// A user toggling the checkbox reports false here. The automatic switch-off in
        /// tabControlMonitoring_SelectedIndexChanged reports true. The controller interprets the
        /// flag.
        /// </summary>
        private void PasswordSimilarityBlockingSettings_EnablePasswordSimilarityBlockingChanged(object sender, EventArgs e)
        {
            controller.PasswordSimilarityBlockingEnabledChanged(false);
        }

        private void CustomPasswordDictionarySettings_CustomDictionaryEnabledChanged(object sender, System.EventArgs e)
        {
            controller.CustomPasswordDictionaryEnabledChanged();
        }

        private void CustomPasswordDictionarySettings_SettingChanged(object sender, System.EventArgs e)
        {
            controller.SettingChanged();
        }

        private void MonitoringSettingsPage_HandleCreated(object sender, EventArgs e)
        {
            // The handler detaches itself first, so PageLoaded runs only once even if the handle
            // is recreated later.
            this.HandleCreated -= MonitoringSettingsPage_HandleCreated;
            controller.PageLoaded();
        }

        private void btnRevert_Click(object sender, System.EventArgs e)
        {
            RevertChanges();
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // The bool result is dropped. When the page is invalid, the click saves nothing and
            // shows nothing from here.
            SaveChanges();
        }

        private void PasswordChangeSettings_SettingChanged(object sender, System.EventArgs e)
        {
            controller.SettingChanged();
        }

        private void PasswordMonitoringSettings_SettingChanged(object sender, EventArgs e)
        {
            controller.SettingChanged();
        }

        private void PasswordMonitoringSettings_MonitoringEnabledChanged(object sender, EventArgs e)
        {
            controller.MonitoringEnabledChanged();
        }

        private void PasswordMonitoringSettings_NotificationEmailsChanged(object sender, EventArgs e)
        {
            // Every edit to the notification addresses goes to the controller, which can then use
            // ValidationTimerEnabled and the tooltip methods to validate later.
            controller.NotificationEmailsTextChanged();
        }

        private void PasswordMonitoringSettings_ValidationTimerExpired(object sender, System.EventArgs e)
        {
            controller.ValidationTimerExpired();
        }

        /// <summary>
        /// Index 0 is the first page added to the tab control, Password Changes. The check runs
        /// only when that tab becomes selected. For example, with monitoring off and similarity
        /// blocking on, entering the tab turns blocking off and tells the controller. With
        /// monitoring on, or blocking already off, nothing changes.
        /// </summary>
        private void tabControlMonitoring_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControlMonitoring.SelectedIndex == 0)
            {
                // User is moving to the Password Changes tab without Continuous Monitoring enabled.
                // It doesn't make sense to have password similarity blocking enabled when it's disabled.
                // Auto-disable it if it's currently enabled. 
                if (!this.MonitoringEnabled && this.EnablePasswordSimilarityBlocking)
                {
                    // The property is set before the controller is notified, so the controller
                    // sees the new false value when it reacts.
                    this.EnablePasswordSimilarityBlocking = false;
                    controller.PasswordSimilarityBlockingEnabledChanged(isEnabled: true);
                }
            }            
        }
    }
}
