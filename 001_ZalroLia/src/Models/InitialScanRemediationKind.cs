/*
 * Remediation choice for an initial scan: none, force password change, or disable account.
 */
namespace ZalroLia.Models
{
	public enum InitialScanRemediationKind
	{
		None,
		ForcePasswordChange,
		DisableAccount
	}
}
