/*
 * Reuses the shared monitoring settings control for user credential monitoring, supplying only its
 * explanatory paragraph and the text of the notify-by-email option.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZalroLia.Pages.ContentControls.Monitoring
{
    [ExcludeFromCodeCoverage]
    public class CredentialMonitoringSettings : BaseMonitoringSettings
    {
        private const string Info = "User Credentials Monitoring monitors your users' exact email and password combination for compromise.  If a user's credentials become compromised, several different remediation actions are available, ranging from forcing a password change at the next login to disabling the account.  Since exact credentials being compromised is more risky than a password only, you may want to choose more stringent remediation options."; 
        private const string NotifyUsersByEmailText = "Notify affected user by email when their credentials are compromised";

        
        public CredentialMonitoringSettings() : base()
        {
            // This runs after the base constructor, so the base control already exists when the
            // two strings are handed to it.
            SetContentSpecificText(Info, NotifyUsersByEmailText);
        }
    }
}
