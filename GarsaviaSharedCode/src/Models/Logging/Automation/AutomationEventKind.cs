namespace GarsaviaSharedCode.Models.Logging.Automation
{
	/// <summary>
	/// Events logged for test automation.
	/// </summary>
	public enum AutomationEventKind
	{
		/// <summary>
		/// No value is numbered explicitly. Each takes its position, so inserting a value renumbers
		/// the ones after it.
		/// </summary>
		AlertQueueAddUserFor,
		AlertQueueRemoveUserFrom,
		AlertQueueUserAlreadyIn,
		LicenseScanFailed,
		LicenseScanStarted,
		LicensedScanComplete,
		ServiceSettingsChange,
		ServiceStopping,
		SubscriptionUserCountCheckCompleted,
		SubscriptionUserCountCheckError,
		SubscriptionUserCountCheckStarted,
		SubscriptionUserCountUpdateSkipped
	}
}
