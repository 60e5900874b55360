using System;
using System.Threading;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.EntitySearch;

namespace GarsaviaSharedCode.Abstract.EntitySearch.Enumeration
{
	/// <summary>
	/// Enumerates the users under credential monitoring.
	/// </summary>
	public interface ICpmMonitoredUserEnumerator
	{
		/// <summary>
		/// Hands each user under an enabled policy to onUser, with EffectivePolicyName set.
		/// </summary>
		int EnumerateUsers(GarsaviaForAdSharedSettings settings, IAdAccessIssueStatusReporter ldapObjectSkipper, CancellationToken cancelToken, Action<ActiveDirectoryUser> onUser);
	}
}
