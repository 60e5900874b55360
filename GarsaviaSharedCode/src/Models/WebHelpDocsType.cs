namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// A help topic on the web.
	/// </summary>
	public enum WebHelpDocsType
	{
		MAIN_LANDING_PAGE,
		SetupMonitoredEntities,
		SetupPasswordPolicies,
		MonitoredEntities,
		NetworkSettings,
		PasswordChange,
		PasswordChangeOnRotation,
		PasswordMonitoring,
		PasswordPolicy,
		CredentialMonitoring,
		AdPasswordMonitoring,
		AdCredentialMonitoring,
	}
}
