using GarsaviaSharedCode.Models.EntitySearch.Enumeration;

namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// Counts found by the daily scan of the users under policy.
	/// </summary>
	public class DailyLicenseUsersResolverResult
	{
		public int TotalDomainUserCount { get; set; }

		public int PolicyUserCount { get; set; }

		public int MonitoredUserCount { get; set; }

		public int ProtectedUserCount { get; set; }

		public int UnprotectedUserCount { get; set; }

		public int LicensedUserCount { get; set; }

		public int UnlicensedUserCount { get; set; }

		public int ChangedToLicensedCount { get; set; }

		public int ChangedToUnlicensedCount { get; set; }

		public int UsersSharingPasswordsCount { get; set; }

		/// <summary>
		/// The counts that are reported for the delegate.
		/// </summary>
		public EnumeratedUserCounts ExtractUserCounts()
		{
			return new EnumeratedUserCounts
			{
				TotalDomainUserCount = TotalDomainUserCount,
				PolicyUserCount = PolicyUserCount,
				ProtectedUserCount = ProtectedUserCount,
				UnprotectedUserCount = UnprotectedUserCount,
				LicensedUserCount = LicensedUserCount,
				UnlicensedUserCount = UnlicensedUserCount,
			};
		}
	}
}
