namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// What is done to an account whose password or credentials are found compromised.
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
		NotifyByEmail
	}
}
