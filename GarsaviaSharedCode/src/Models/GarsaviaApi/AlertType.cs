namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// Kinds of admin alert (spellings as the API has them).
	/// </summary>
	public enum AlertType
	{
		CompromiseAlertUsername,
		CompromiseAlertPassword,
		CompromiseResolvedAlertUsername,
		CompromiseResolvedAlertPassword,
		CompromiseResolvedAlertDecomissioned,
		CompromiseResolvedAlertPasswordDecomissioned,
		CompromiseResolvedAlertUsernameDeleted,
		CompromiseResolvedAlertPasswordDeleted,
		DelayedActionTakenAlertUsername,
		DelayedActionTakenAlertPassword,
		ManualActionTakenAlertUsername,
		ManualActionTakenAlertPassword,
		CredentialMonitorAlert
	}
}
