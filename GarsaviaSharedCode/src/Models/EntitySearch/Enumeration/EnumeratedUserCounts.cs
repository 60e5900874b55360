namespace GarsaviaSharedCode.Models.EntitySearch.Enumeration
{
	/// <summary>
	/// User counts of the domain, as reported by the delegate.
	/// </summary>
	public class EnumeratedUserCounts
	{
		public int TotalDomainUserCount { get; set; }

		public int PolicyUserCount { get; set; }

		public int ProtectedUserCount { get; set; }

		public int UnprotectedUserCount { get; set; }

		public int LicensedUserCount { get; set; }

		public int UnlicensedUserCount { get; set; }

		public EnumeratedUserCounts Clone()
		{
			return (EnumeratedUserCounts)MemberwiseClone();
		}
	}
}
