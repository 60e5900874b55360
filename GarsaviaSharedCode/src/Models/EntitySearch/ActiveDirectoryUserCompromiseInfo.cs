namespace GarsaviaSharedCode.Models.EntitySearch
{
	/// <summary>
	/// A user with a compromise record.
	/// </summary>
	public class ActiveDirectoryUserCompromiseInfo : IActiveDirectoryUserCompromiseInfo
	{
		public string Username { get; set; }

		public string EffectivePolicyId { get; set; }

		public UserCompromiseData CompromiseData { get; set; }
	}
}
