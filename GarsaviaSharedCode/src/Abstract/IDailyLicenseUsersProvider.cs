using System;
using System.Threading;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.EntitySearch;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Finds the users under the monitoring policies and works out who is licensed.
	/// </summary>
	public interface IDailyLicenseUsersProvider
	{
		/// <param name="policyUserFound">Called for each user under a policy.</param>
		/// <param name="protectedStatusUpdated">Called with native GUID, monitoring id and new status when a status changes.</param>
		DailyLicenseUsersResolverResult ResolvePolicyUsers(GarsaviaForAdSharedSettings sharedSettings, IAdAccessIssueStatusReporter ldapObjectSkipper,
			CancellationToken cancelToken, Action<ActiveDirectoryUser> policyUserFound,
			Action<string, string, UserProtectionStatusType> protectedStatusUpdated);
	}
}
