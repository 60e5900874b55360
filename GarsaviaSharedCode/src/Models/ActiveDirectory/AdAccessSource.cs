namespace GarsaviaSharedCode.Models.ActiveDirectory
{
	/// <summary>
	/// The job on whose behalf directory access problems are collected.
	/// </summary>
	public enum AdAccessSource
	{
		CredentialCacheCleanup,
		CredentialCacheRebuild,
		MonitoringSync,
		DashboardWidgetsCompromisedAccountsSection,
		TestPasswordLookup,
	}
}
