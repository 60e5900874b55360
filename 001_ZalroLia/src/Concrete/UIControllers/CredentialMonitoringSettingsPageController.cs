/*
 * Credential-monitoring variant of the monitoring settings page. The constructor fixes the alert
 * type to CredentialMonitorAlert and the email customization target to CredentialMonitoringEmail.
 * The overrides point the base logic at the CredentialMonitoring section of a V5 monitoring
 * policy. GetUiSettings copies four view values into a policy. MergeSettings copies the same four
 * values onto the stored policy with the matching Id and also sets the stored delegate server.
 */
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using System;

namespace ZalroLia.Concrete.UIControllers
{
    public class CredentialMonitoringSettingsPageController : BaseMonitoringSettingsPageController, ICredentialMonitoringSettingsPageController
    {
        public CredentialMonitoringSettingsPageController(ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler, 
            ITaskFactory taskFactory, ILoggerService loggerService, IMouseMover mouseMover, IWaitService waitService, IGarsaviaAlertSender alertSender,
            IEmailAddressSyntaxValidator emailSyntaxValidator, IMessageBoxProvider messageBoxProvider, Func<ICustomizeEmailDialogView> customizeEmailDialogFactory,
            Func<IEnterEmailAddressDialog> enterAddressDialogFactory, IVolatileAppState volatileAppState, IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager)
            : base(AlertType.CredentialMonitorAlert, EmailCustomizationTarget.CredentialMonitoringEmail, settingsProvider, securityProblemHandler, taskFactory,
                  loggerService, mouseMover, waitService, alertSender, emailSyntaxValidator, messageBoxProvider, customizeEmailDialogFactory, enterAddressDialogFactory,
                  volatileAppState, apiClient, licenseManager)
        {
        }

        /// <summary>
        /// Selects the CredentialMonitoring control of the given policy for the base class to work
        /// with.
        /// </summary>
        protected override GarsaviaForAdSharedSettingsV5.PasswordMonitoringControl GetSpecificMonitoringSetting(GarsaviaForAdSharedSettingsV5.MonitoringPolicy policy)
        {
            return policy.CredentialMonitoring;
        }

        /// <summary>
        /// Reads the enabled flag, remediation action, remediation delay and account user
        /// notification from the view into the policy's CredentialMonitoring section.
        /// </summary>
        protected override void GetUiSettings(GarsaviaForAdSharedSettingsV5.MonitoringPolicy policySettings)
        {
            policySettings.CredentialMonitoring.MonitoringEnabled = ViewContext.MonitoringEnabled;
            // The view exposes the remediation action as a list index, which
            // IndexToRemediationAction converts.
            policySettings.CredentialMonitoring.RemediationAction = IndexToRemediationAction(ViewContext.RemediationActionIndex);
            policySettings.CredentialMonitoring.RemediationDelay = ViewContext.RemediationDelay;
            policySettings.CredentialMonitoring.NotifyAccountUser = ViewContext.NotifyAccountUser;
        }

        /// <summary>
        /// Writes the delegate server machine id into the stored shared settings, whose cast
        /// requires them to be V5. It then updates the stored policy with the same Id.
        /// </summary>
        protected override void MergeSettings(GarsaviaForAdSharedSettingsV5.MonitoringPolicy policySettings, string delegateServer, GarsaviaForAdCompositeSettings storedSettings)
        {
            ((GarsaviaForAdSharedSettingsV5)storedSettings.SharedSettings).General.DelegateServerMachineId = delegateServer;

            // Only the four credential-monitoring fields below are copied; every other field of
            // the stored policy keeps its loaded value.
            var storedRule = storedSettings.SharedSettings.MonitoringPolicies.PolicyById(policySettings.Id);
            storedRule.CredentialMonitoring.MonitoringEnabled = policySettings.CredentialMonitoring.MonitoringEnabled;
            storedRule.CredentialMonitoring.RemediationAction = policySettings.CredentialMonitoring.RemediationAction;
            storedRule.CredentialMonitoring.RemediationDelay = policySettings.CredentialMonitoring.RemediationDelay;
            storedRule.CredentialMonitoring.NotifyAccountUser = policySettings.CredentialMonitoring.NotifyAccountUser;
        }
    }
}
