using ZalroLia.Models;
using System.Collections.Generic;

namespace ZalroLia.Wizard
{
    /// <summary>
    /// Holds the text for one wizard page; instances come only from TextForPage, since the
    /// constructor is private.
    /// </summary>
    public class WizardText
    {
        public string Title { get; set; }
        public string HeaderText { get; set; }
        public string Details { get; set; }
        public string CmpPostDeploymentMessage { get; set; }

        /// <summary>
        /// Every property starts as an empty string, so a page that sets only some of them never
        /// exposes null to the form.
        /// </summary>
        private WizardText()
        {
            Title = string.Empty;
            HeaderText = string.Empty;
            Details = string.Empty;
            CmpPostDeploymentMessage = string.Empty;
        }

        /// <summary>
        /// Static lookup built once per process; pages missing from it fall back to an all-empty
        /// instance in TextForPage.
        /// </summary>
        private static readonly IDictionary<PageContentType, WizardText> PageSpecificTexts = new Dictionary<PageContentType, WizardText>()
        {
            {PageContentType.WizardWelcome, new WizardText(){HeaderText = WelcomePage.HeaderText, Details = WelcomePage.Details}},
            {PageContentType.NetworkSettings, new WizardText(){Title = NetworkSettingsPage.Title, HeaderText = NetworkSettingsPage.HeaderText}},
            {PageContentType.ProductSubscription, new WizardText(){Title = ProductSubscriptionPage.Title, HeaderText = ProductSubscriptionPage.HeaderText}},
            {PageContentType.MonitoredEntities, new WizardText(){Title = MonitoredEntitiesPage.Title, HeaderText = MonitoredEntitiesPage.HeaderText}},
            {PageContentType.OneClickNist, new WizardText(){Title = OneClickNistPage.Title, HeaderText = OneClickNistPage.HeaderText}},
            {PageContentType.SpecificBusinessWords, new WizardText(){Title = SpecificBusinessWordsPage.Title, HeaderText = SpecificBusinessWordsPage.HeaderText}},
            {PageContentType.PasswordPolicySettings, new WizardText(){Title = PasswordPoliciesPage.Title, HeaderText = PasswordPoliciesPage.HeaderText}},
            {PageContentType.PasswordChangeSettings, new WizardText(){Title = PasswordChangesPage.Title, HeaderText = PasswordChangesPage.HeaderText}},
            {PageContentType.PasswordMonitoringSettings, new WizardText(){Title = PasswordMonitoringSettingsPage.Title, HeaderText = PasswordMonitoringSettingsPage.HeaderText}},
            {PageContentType.CredentialMonitoringSettings, new WizardText(){Title = CredentialMonitoringSettingsPage.Title, HeaderText = CredentialMonitoringSettingsPage.HeaderText}},
            {PageContentType.AdminNotificationSettings, new WizardText(){Title = AdminNotificationsPage.Title, HeaderText = AdminNotificationsPage.HeaderText}},
            {PageContentType.Testing, new WizardText(){Title = SettingsTesterPage.Title, HeaderText = SettingsTesterPage.HeaderText}},
            {PageContentType.WizardEnd, new WizardText(){HeaderText = FinishPage.HeaderText, Details = FinishPage.Details, CmpPostDeploymentMessage = FinishPage.CmpPostDeploymentMessage}},
        };

        /// <summary>
        /// Never returns null: an unknown page type gets a new instance whose properties are all
        /// empty strings.
        /// </summary>
        public static WizardText TextForPage(PageContentType pageContentType)
        {
            // TryGetValue avoids the KeyNotFoundException the indexer would throw for a page type
            // with no entry.
            return PageSpecificTexts.TryGetValue(pageContentType, out var returnValue) ? returnValue : new WizardText();
        }

        /// <summary>
        /// Header texts keep the [SNUM] and [SCOUNT] tokens verbatim, so the step number and step
        /// count can be filled in for the current page order rather than fixed here.
        /// </summary>
        public static class AdminNotificationsPage
        {
            public const string Title = "Administrative Notifications";
            public const string HeaderText = "Step [SNUM] of [SCOUNT]: Specify who should be notified when Garsavia for Active Directory has an important alert.";
        }
        public static class CredentialMonitoringSettingsPage
        {
            public const string Title = "User Credentials Monitoring";
            public const string HeaderText = "Step [SNUM] of [SCOUNT]: Garsavia can monitor users' exact credentials (email and password together) for compromise.  Configure this function below.";
        }
        /// <summary>
        /// Only this page fills CmpPostDeploymentMessage; TextForPage leaves it empty for every
        /// other page.
        /// </summary>
        public static class FinishPage
        {
            public const string HeaderText = "Configuration Complete";
            public const string Details = "You have successfully completed the configuration of Garsavia for Active Directory.";
            /// <summary>
            /// Uses \r\n for line and paragraph breaks, which multi-line Windows Forms text
            /// controls show as new lines.
            /// </summary>
            public const string CmpPostDeploymentMessage = "Please Note:\r\nOnce you have completed your Garsavia for Active Directory deployment, your monitored users' credentials will be scanned for compromise on a daily basis using an exact match password check (i.e. it will only match if their exact password is in the Garsavia database).  This provides a good base level of protection for all of your protected users.\r\n\r\nTo unlock support in Continuous Monitoring for the more comprehensive features such as Fuzzy Matching or Root Password Detection, protected users will need to reset their passwords.";
        }
        public static class MonitoredEntitiesPage
        {
            public const string Title = "Monitored Entities";
            public const string HeaderText = "Step [SNUM] of [SCOUNT]: Specify individual Users, Groups, Containers, Organizational Units, any combination therein.";
        }
        public static class NetworkSettingsPage
        {
            public const string Title = "Network Settings";
            public const string HeaderText = "Step [SNUM] of [SCOUNT]: You can adjust the timeout for API Calls to the Garsavia servers. You also can specify a proxy server if you do not want Garsavia for Active Directory communicating directly over the Internet.";
        }
        public static class OneClickNistPage
        {
            public const string Title = "One Click NIST Compliance";
            public const string HeaderText = "Step [SNUM] of [SCOUNT]: If you are using Garsavia for Active Directory to meet NIST 800-63b compliance, check the box below to have Garsavia for Active Directory automatically choose the required configuration. If you would prefer to customize the settings, choose Customize Settings";
        }
        public static class PasswordChangesPage
        {
            public const string Title = "Password Change Screening";
            public const string HeaderText = "Step [SNUM] of [SCOUNT]: Garsavia can screen all user password changes to reject compromised or weak passwords.  Configure this function below.";
        }
        public static class PasswordMonitoringSettingsPage
        {
            public const string Title = "User Password Monitoring";
            public const string HeaderText = "Step [SNUM] of [SCOUNT]: Garsavia can monitor user passwords to detect when an existing password becomes compromised.  Configure this function below.";
        }
        public static class PasswordPoliciesPage
        {
            public const string Title = "Password Policies";
            public const string HeaderText = "Step [SNUM] of [SCOUNT]: Adjust password policy settings below. You can choose to reject any publicly exposed password, or just those involved in data breaches. Default settings reject any passwords exposed in data breaches, but you can also choose to reject any common passwords in cracking dictionaries.";
        }
        public static class ProductSubscriptionPage
        {
            public const string Title = "License";
            public const string HeaderText = "Step [SNUM] of [SCOUNT]: Enter your Garsavia API access key below.";
        }
        public static class SettingsTesterPage
        {
            public const string Title = "Settings Tester";
            public const string HeaderText = "Step [SNUM] of [SCOUNT]: You can enter a username (either NT4 style or UPN), and a password to be checked. This will allow you to ensure the user is included (or excluded) as desired, and that the application can reach the Garsavia servers.";
        }        
        public static class SpecificBusinessWordsPage
        {
            public const string Title = "Add Words Specific to Your Business";
            public const string HeaderText = "Step [SNUM] of [SCOUNT]: Add your business name(s) and product name(s) to the list below. These will be added to the local dictionary and used to prevent passwords containing these terms.";
        }
        /// <summary>
        /// Like FinishPage, this has no Title and carries no [SNUM] or [SCOUNT] tokens, so it does
        /// not show a step position.
        /// </summary>
        public static class WelcomePage
        {
            public const string HeaderText = "Welcome to the Garsavia for Active Directory Setup Wizard";
            public const string Details = "Garsavia for Active Directory is a tool which integrates into Active Directory and enforces additional password rules to help prevent users from using compromised credentials. This application needs to be installed to all of your domain controllers. However, it only needs to be configured once. The configuration is stored in AD and shared with all instances.";
        }
    }
}
