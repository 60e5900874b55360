namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// Action taken on an account whose password or credentials are compromised.
	/// </summary>
	public enum RemediationActionType
	{
		ForcePasswordChange,
		DelayedForcePasswordChange,
		DisableAccount,
		DelayedDisableAccount,
		ForceNotificationEmail,
		ForceChange,
		RequireAccountPasswordChangeOnNextLogin,
		NotifyUserAdditionalResources,
		NotifyByEmail,
	}
}
