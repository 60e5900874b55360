using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using System;

namespace ZalroLia.Concrete.UIControllers
{
    /// <summary>
    /// Password-monitoring page. It maps the view onto the PasswordMonitoring block of a monitoring
    /// policy, and the base class handles the shared alert and email parts.
    /// </summary>
    public class PasswordMonitoringSettingsPageController : BaseMonitoringSettingsPageController, IPasswordMonitoringSettingsPageController
    {
        /// <summary>
        /// The alert type and email target tie this controller to password compromise alerts. They
        /// are passed to the base class, and every other argument is forwarded as received.
        /// </summary>
        public PasswordMonitoringSettingsPageController(ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler,
            ITaskFactory taskFactory, ILoggerService loggerService, IMouseMover mouseMover, IWaitService waitService, IGarsaviaAlertSender alertSender,
            IEmailAddressSyntaxValidator emailSyntaxValidator, IMessageBoxProvider messageBoxProvider, Func<ICustomizeEmailDialogView> customizeEmailDialogFactory,
            Func<IEnterEmailAddressDialog> enterAddressDialogFactory, IVolatileAppState volatileAppState, IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager)
            : base(AlertType.CompromiseAlertPassword, EmailCustomizationTarget.PasswordMonitoringEmail, settingsProvider, securityProblemHandler, taskFactory,
                  loggerService, mouseMover, waitService, alertSender, emailSyntaxValidator, messageBoxProvider, customizeEmailDialogFactory, enterAddressDialogFactory,
                  volatileAppState, apiClient, licenseManager)
        {
        }

        /// <summary>
        /// This is how the base class reaches the password block of a policy.
        /// </summary>
        protected override GarsaviaForAdSharedSettingsV5.PasswordMonitoringControl GetSpecificMonitoringSetting(GarsaviaForAdSharedSettingsV5.MonitoringPolicy policy)
        {
            return policy.PasswordMonitoring;
        }

        /// <summary>
        /// The remediation list index goes through IndexToRemediationAction, so the order of the
        /// view's list must match that conversion.
        /// </summary>
        protected override void GetUiSettings(GarsaviaForAdSharedSettingsV5.MonitoringPolicy policySettings)
        {
            policySettings.PasswordMonitoring.MonitoringEnabled = ViewContext.MonitoringEnabled;
            policySettings.PasswordMonitoring.RemediationAction = IndexToRemediationAction(ViewContext.RemediationActionIndex);
            policySettings.PasswordMonitoring.RemediationDelay = ViewContext.RemediationDelay;
            policySettings.PasswordMonitoring.NotifyAccountUser = ViewContext.NotifyAccountUser;
        }

        /// <summary>
        /// Only the four password-monitoring fields and the delegate server are copied into the
        /// stored settings.
        /// </summary>
        protected override void MergeSettings(GarsaviaForAdSharedSettingsV5.MonitoringPolicy policySettings, string delegateServer, GarsaviaForAdCompositeSettings storedSettings)
        {
            // The delegate server is a general setting, not a policy one, so saving any policy
            // rewrites it for all of them.
            storedSettings.SharedSettings.General.DelegateServerMachineId = delegateServer;
            // The policy must already exist in the stored settings under the same Id, because the
            // lookup result is used without a null check.
            var storedRule = storedSettings.SharedSettings.MonitoringPolicies.PolicyById(policySettings.Id);
            // Copying field by field leaves every other part of the stored policy as the store has
            // it.
            storedRule.PasswordMonitoring.MonitoringEnabled = policySettings.PasswordMonitoring.MonitoringEnabled;
            storedRule.PasswordMonitoring.RemediationAction = policySettings.PasswordMonitoring.RemediationAction;
            storedRule.PasswordMonitoring.RemediationDelay = policySettings.PasswordMonitoring.RemediationDelay;
            storedRule.PasswordMonitoring.NotifyAccountUser = policySettings.PasswordMonitoring.NotifyAccountUser;
        }
    }
}
