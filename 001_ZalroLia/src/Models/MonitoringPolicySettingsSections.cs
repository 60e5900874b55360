/*
 * Names the sections of the monitoring policy settings.
 */
namespace ZalroLia.Models
{
	public enum MonitoringPolicySettingsSections
	{
		MonitoredEntities,
		PasswordChanges,
		ContinuousProtection,
		CredentialMonitoring,
		PasswordPolicies
	}
}
