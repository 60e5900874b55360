using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;

namespace ZalroLia.Concrete.UIControllers
{
    /// <summary>
    /// Shared part of the password and credential monitoring pages: they edit one monitoring block of
    /// the default policy (the subclass says which), the delegate server, and offer the alert email's
    /// customization and a test alert.
    /// </summary>
    public abstract class BaseMonitoringSettingsPageController : BaseWizardPageController<IMonitoringSettingsPageView>, IMonitoringSettingsPageController
    {
        private readonly AlertType alertType;
        private readonly EmailCustomizationTarget target;
        private readonly IGarsaviaAlertSender alertSender;
        private readonly IEmailAddressSyntaxValidator emailSyntaxValidator;
        private readonly Func<ICustomizeEmailDialogView> customizeEmailDialogFactory;
        private readonly Func<IEnterEmailAddressDialog> enterAddressDialogFactory;
        /// <summary>
        /// The default policy as loaded. Every edit goes into a clone of it, so this copy keeps the
        /// loaded values.
        /// </summary>
        private MonitoringPolicy policy = new MonitoringPolicy();
        private bool loading;
        /// <summary>
        /// Offered again the next time a test email is requested. It is set only after a confirmed
        /// dialog.
        /// </summary>
        private string lastTestEmailAddress;

        protected BaseMonitoringSettingsPageController(AlertType alertType, EmailCustomizationTarget target, ICompositeSettingsProvider settingsProvider,
            ISecurityProblemHandler securityProblemHandler, ITaskFactory taskFactory, ILoggerService loggerService, IMouseMover mouseMover, IWaitService waitService,
            IGarsaviaAlertSender alertSender, IEmailAddressSyntaxValidator emailSyntaxValidator, IMessageBoxProvider messageBoxProvider,
            Func<ICustomizeEmailDialogView> customizeEmailDialogFactory, Func<IEnterEmailAddressDialog> enterAddressDialogFactory,
            IVolatileAppState volatileAppState, IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager)
            : base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, licenseManager, loggerService)
        {
            this.alertType = alertType;
            this.target = target;
            this.alertSender = alertSender;
            this.emailSyntaxValidator = emailSyntaxValidator;
            this.customizeEmailDialogFactory = customizeEmailDialogFactory;
            this.enterAddressDialogFactory = enterAddressDialogFactory;
        }

        public bool IsDirty { get; private set; }

        /// <summary>
        /// Monitoring that is on needs an action to take.
        /// </summary>
        public bool IsValid => !ViewContext.MonitoringEnabled || ViewContext.RemediationActionIndex >= 0;

        public void LoadSettings()
        {
            SetWaitCursor(true);
            // Loading runs off the UI thread. The view is touched only inside InvokeAsync, and
            // ViewContext may be null by then.
            TaskFactory.Run(() =>
            {
                var settings = TryLoadSettings();
                ViewContext?.InvokeAsync(() =>
                {
                    SetWaitCursor(false);
                    // With no settings or no shared settings, the page keeps its values, but the
                    // wait cursor is still cleared.
                    if (settings?.SharedSettings != null)
                    {
                        LoadSettings(settings);
                    }
                });
            });
        }

        /// <summary>
        /// Reloads the stored settings and merges only this page's block into them. Without a delegate
        /// server on the page (outside the wizard) the stored one stays.
        /// </summary>
        public void SaveSettings()
        {
            // The page values and the delegate server are read here on the UI thread, because the
            // task below must not touch the view.
            var pagePolicy = Clone(policy);
            GetUiSettings(pagePolicy);
            string delegateServer = ViewContext.DelegateServer;
            SetWaitCursor(true);
            TaskFactory.Run(() =>
            {
                var storedSettings = TryLoadSettings();
                // Nothing is saved if the stored settings no longer hold a policy with this Id.
                // IsDirty then stays true.
                var loaded = storedSettings?.SharedSettings?.MonitoringPolicies.PolicyById(pagePolicy.Id) != null;
                if (loaded)
                {
                    // A null page value keeps the stored delegate server.
                    MergeSettings(pagePolicy, delegateServer ?? storedSettings.SharedSettings.General.DelegateServerMachineId, storedSettings);
                    TrySaveSettings(storedSettings);
                }

                ViewContext?.InvokeAsync(() =>
                {
                    SetWaitCursor(false);
                    if (loaded)
                        IsDirty = false;
                });
            });
        }

        public override void LoadSettings(GarsaviaForAdCompositeSettings settings)
        {
            // Cloned so the page never edits the settings object passed in. A missing default
            // policy starts from a new, empty one.
            policy = Clone(settings.SharedSettings.DefaultMonitoringPolicy ?? new MonitoringPolicy());
            var monitoring = GetSpecificMonitoringSetting(policy);
            // Set before the view is filled, so SettingChanged does not mark the page dirty.
            loading = true;
            try
            {
                ViewContext.SetKnownServers(GetServerList(settings));
                // A domain with no delegate yet leaves the choice empty (the combo box refuses null).
                if (!string.IsNullOrEmpty(settings.SharedSettings.General.DelegateServerMachineId))
                {
                    ViewContext.DelegateServer = settings.SharedSettings.General.DelegateServerMachineId;
                }
                ViewContext.MonitoringEnabled = monitoring.MonitoringEnabled;
                // Actions after ForceNotificationEmail are not in the list and are shown as the
                // first entry, index 0.
                ViewContext.RemediationActionIndex = monitoring.RemediationAction <= RemediationActionType.ForceNotificationEmail ? (int)monitoring.RemediationAction : 0;
                ViewContext.RemediationDelay = monitoring.RemediationDelay;
                ViewContext.NotifyAccountUser = monitoring.NotifyAccountUser;
                UpdateControls();
            }
            finally
            {
                loading = false;
            }

            IsDirty = false;
        }

        public override void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
        {
            var defaultPolicy = settings.SharedSettings.DefaultMonitoringPolicy;
            // Without a default policy only the delegate server can be written.
            if (defaultPolicy != null)
            {
                GetUiSettings(defaultPolicy);
            }

            // A null delegate server keeps the stored one.
            if (ViewContext.DelegateServer != null)
            {
                settings.SharedSettings.General.DelegateServerMachineId = ViewContext.DelegateServer;
            }

            IsDirty = false;
        }

        public void MonitoringEnabledChanged()
        {
            SettingChanged();
        }

        public void PageLoaded()
        {
        }

        public void SettingChanged()
        {
            if (!loading)
            {
                IsDirty = true;
                UpdateControls();
            }
        }

        public void CustomizeEmailClicked()
        {
            // The dialog receives a copy holding the page's current, unsaved values.
            var pagePolicy = Clone(policy);
            GetUiSettings(pagePolicy);
            using (var dialog = customizeEmailDialogFactory())
            {
                dialog.ShowModal(ViewContext, pagePolicy, target);
            }
        }

        /// <summary>
        /// Asks for an address (the last one is offered again) and sends a sample alert about it
        /// through the alert queue.
        /// </summary>
        public void SendTestEmailClicked()
        {
            string address = lastTestEmailAddress ?? string.Empty;
            using (var dialog = enterAddressDialogFactory())
            {
                // The dialog checks syntax with emailSyntaxValidator. If it is cancelled, nothing
                // is sent and the last address is kept.
                if (!dialog.ExecuteModal(ViewContext, ref address, emailSyntaxValidator.Validate))
                {
                    return;
                }
            }

            lastTestEmailAddress = address;
            TaskFactory.Run(() =>
            {
                // Set for success first and replaced only if sending throws.
                string message = $"A test email has been sent to {address}.";
                try
                {
                    // The test address is passed as the subject's Username.
                    alertSender.SendManualActionTakenAlert(alertType, new[] { new AlertSubjectCompromisedUserData { Username = address } });
                }
                catch (Exception ex)
                {
                    LoggerService.Error(LogEventCategory.Ui, LogEventFunctionalArea.UI_FORM, ex, $"Unable to send the test email: {ex.Message}");
                    message = $"The test email could not be sent: {ex.Message}";
                }

                // Marshalled back to the UI thread, and skipped if the view is gone.
                ViewContext?.InvokeAsync(() => MessageBoxProvider.Show(ViewContext, message, "Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Information));
            });
        }

        /// <summary>
        /// The action list holds the first five remediation actions in their enum order.
        /// </summary>
        protected RemediationActionType IndexToRemediationAction(int index)
        {
            // Any index outside 0..ForceNotificationEmail maps to ForcePasswordChange. For
            // example, -1 (nothing chosen) maps to ForcePasswordChange.
            return index >= 0 && index <= (int)RemediationActionType.ForceNotificationEmail ? (RemediationActionType)index : RemediationActionType.ForcePasswordChange;
        }

        protected abstract PasswordMonitoringControl GetSpecificMonitoringSetting(MonitoringPolicy policy);

        /// <summary>
        /// Writes the page's values into the policy's monitoring block.
        /// </summary>
        protected abstract void GetUiSettings(MonitoringPolicy policySettings);

        protected abstract void MergeSettings(MonitoringPolicy policySettings, string delegateServer, GarsaviaForAdCompositeSettings storedSettings);

        private void UpdateControls()
        {
            if (ViewContext.MonitoringEnabled) ViewContext.EnableMonitoringControls(); else ViewContext.DisableMonitoringControls();
            // Compares list indexes with enum values, which relies on the list following the enum
            // order.
            ViewContext.RemediationDelayVisible = ViewContext.RemediationActionIndex == (int)RemediationActionType.DelayedForcePasswordChange
                || ViewContext.RemediationActionIndex == (int)RemediationActionType.DelayedDisableAccount;
        }

        private static MonitoringPolicy Clone(MonitoringPolicy policy)
        {
            // A deep copy through a JSON round trip. Members that Json.NET does not serialize are
            // lost in the copy.
            return JsonConvert.DeserializeObject<MonitoringPolicy>(JsonConvert.SerializeObject(policy));
        }
    }
}
