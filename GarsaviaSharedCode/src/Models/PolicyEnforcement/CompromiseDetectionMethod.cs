namespace GarsaviaSharedCode.Models.PolicyEnforcement
{
	/// <summary>
	/// How a compromise was detected.
	/// </summary>
	public enum CompromiseDetectionMethod
	{
		/// <summary>
		/// The service's daily check of a cached password hash (Password Monitoring).
		/// </summary>
		PasswordMonitoring,
	}
}
