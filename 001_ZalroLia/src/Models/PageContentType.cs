/*
 * Identifies each kind of page content the console can show, including wizard welcome and end
 * pages and an error page.
 */
namespace ZalroLia.Models
{
	public enum PageContentType
	{
		Dashboard,
		ProductSubscription,
		MonitoredEntities,
		OneClickNist,
		SpecificBusinessWords,
		MonitoringPolicies,
		GeneralSettings,
		PasswordPolicySettings,
		PasswordChangeSettings,
		PasswordMonitoringSettings,
		CredentialMonitoringSettings,
		NetworkSettings,
		Reporting,
		Testing,
		AdminNotificationSettings,
		SystemHealth,
		WizardWelcome,
		WizardEnd,
		ErrorPage
	}
}
