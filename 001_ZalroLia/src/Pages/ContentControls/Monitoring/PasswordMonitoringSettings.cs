using System.Diagnostics.CodeAnalysis;

namespace ZalroLia.Pages.ContentControls.Monitoring
{
    [ExcludeFromCodeCoverage]
    public class PasswordMonitoringSettings : BaseMonitoringSettings
    {
        private const string Info = "Password Monitoring checks your users' current passwords against Garsavia's database of compromised passwords every day.  If a user's password becomes compromised, several different remediation actions are available, ranging from forcing a password change at the next login to disabling the account.";
        private const string NotifyUsersByEmailText = "Notify affected users by email when their password is compromised";

        /// <summary>
        /// Layout and behaviour come from BaseMonitoringSettings; this control supplies only its
        /// wording.
        /// </summary>
        public PasswordMonitoringSettings() : base()
        {
            SetContentSpecificText(Info, NotifyUsersByEmailText);
        }
    }
}
