namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// Which usage figures a password check counts towards.
	/// </summary>
	public enum PasswordCheckUsageType
	{
		PasswordChange,
		ContinuousMonitoring
	}
}
