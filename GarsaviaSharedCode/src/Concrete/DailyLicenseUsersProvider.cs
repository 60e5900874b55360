using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Concrete.EntitySearch.Enumeration;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.EntitySearch;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Counts the users under policy and works out each one's protection: a user whose policy monitors
	/// nothing is not protected; a monitored user is protected while licences last (in the order found),
	/// and on the naughty list after. Without a known plan there are no licences.
	/// </summary>
	public class DailyLicenseUsersProvider : IDailyLicenseUsersProvider
	{
		private readonly MonitoredUserEnumerator userEnumerator;
		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly IGarsaviaLicenseManager licenseManager;

		public DailyLicenseUsersProvider(MonitoredUserEnumerator userEnumerator, IAdDataAccessProvider adDataAccessProvider, IGarsaviaLicenseManager licenseManager)
		{
			this.userEnumerator = userEnumerator;
			this.adDataAccessProvider = adDataAccessProvider;
			this.licenseManager = licenseManager;
		}

		public DailyLicenseUsersResolverResult ResolvePolicyUsers(GarsaviaForAdSharedSettings sharedSettings, IAdAccessIssueStatusReporter ldapObjectSkipper,
			CancellationToken cancelToken, Action<ActiveDirectoryUser> policyUserFound,
			Action<string, string, UserProtectionStatusType> protectedStatusUpdated)
		{
			var plan = licenseManager.Plan;
			// No plan gives 0 licences; enforcement off or a negative count gives int.MaxValue.
			// With 10, the first 10 monitored users found are protected.
			int available = plan == null ? 0 : !plan.EnableLicenseEnforcement || plan.AvailableLicenseCount < 0 ? int.MaxValue : plan.AvailableLicenseCount;
			var hashes = adDataAccessProvider.ReadUserPasswordHashes(cancelToken);
			var policyHashes = new List<string>();
			var result = new DailyLicenseUsersResolverResult();

			result.TotalDomainUserCount = userEnumerator.EnumerateUsers(sharedSettings, ldapObjectSkipper, cancelToken, user =>
			{
				// First throws unless the user's effective policy name matches an enabled policy's
				// display name.
				var policy = sharedSettings.EnabledMonitoringPolicies.First(x => x.DisplayName == user.EffectivePolicyName);
				bool monitored = policy.PasswordMonitoring.MonitoringEnabled || policy.CredentialMonitoring.MonitoringEnabled;
				var status = !monitored ? UserProtectionStatusType.GarsaviaProtectionNotEnabled
					: result.LicensedUserCount < available ? UserProtectionStatusType.Protected : UserProtectionStatusType.NaughtyList;

				result.PolicyUserCount++;
				result.MonitoredUserCount += monitored ? 1 : 0;
				result.ProtectedUserCount += status == UserProtectionStatusType.Protected ? 1 : 0;
				// Covers both not-enabled and naughty-list users.
				result.UnprotectedUserCount += status == UserProtectionStatusType.Protected ? 0 : 1;
				result.LicensedUserCount += status == UserProtectionStatusType.Protected ? 1 : 0;
				result.UnlicensedUserCount += status == UserProtectionStatusType.NaughtyList ? 1 : 0;
				if (hashes.TryGetValue(user.NativeGuid, out string hash) && hash != null)
				{
					policyHashes.Add(hash.ToLowerInvariant());
				}

				// A user with no stored payload gets null here, so no change is counted or
				// reported for them.
				var previous = adDataAccessProvider.ReadUrlPayload<GarsaviaAdMonitoredUserData>(AdContainerId.GarsaviaMonitoredUser(user.NativeGuid).DistinguishedName.ToString());
				result.ChangedToLicensedCount += previous?.ProtectionStatus == UserProtectionStatusType.NaughtyList && status == UserProtectionStatusType.Protected ? 1 : 0;
				result.ChangedToUnlicensedCount += previous?.ProtectionStatus == UserProtectionStatusType.Protected && status == UserProtectionStatusType.NaughtyList ? 1 : 0;

				user.MonitoringData = new UserMonitoringData { HasPassword = hash != null, ProtectionStatus = status };
				policyUserFound(user);
				if (previous != null && previous.ProtectionStatus != status)
				{
					protectedStatusUpdated(user.NativeGuid, policy.Id, status);
				}
			});

			// Counts every user in a shared group: hashes a, a, b, c, c, c give 2 + 3 = 5.
			result.UsersSharingPasswordsCount = policyHashes.GroupBy(x => x).Where(x => x.Count() > 1).Sum(x => x.Count());
			return result;
		}
	}
}
