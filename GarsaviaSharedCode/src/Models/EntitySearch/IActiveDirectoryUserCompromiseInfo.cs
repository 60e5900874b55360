namespace GarsaviaSharedCode.Models.EntitySearch
{
	/// <summary>
	/// A compromised user as the dashboard counts it.
	/// </summary>
	public interface IActiveDirectoryUserCompromiseInfo
	{
		string Username { get; }

		string EffectivePolicyId { get; }

		UserCompromiseData CompromiseData { get; }
	}
}
