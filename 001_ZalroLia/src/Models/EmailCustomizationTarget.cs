/*
 * Selects which email, password or credential monitoring, a customization applies to.
 */
namespace ZalroLia.Models
{
	public enum EmailCustomizationTarget
	{
		PasswordMonitoringEmail,
		CredentialMonitoringEmail
	}
}
