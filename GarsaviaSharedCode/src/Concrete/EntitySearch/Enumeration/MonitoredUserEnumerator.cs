using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.EntitySearch.Enumeration;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.EntitySearch;
using GarsaviaSharedCode.Models.Ldap;

namespace GarsaviaSharedCode.Concrete.EntitySearch.Enumeration
{
	/// <summary>
	/// Finds the users under the enabled monitoring policies: the users named, the members of the groups
	/// named (nested groups included, unless the policy disables recursion) and the users below the
	/// containers named. A user under several policies counts once, for the first of them.
	/// </summary>
	public class MonitoredUserEnumerator
	{
		private const string UserFilter = "(&(objectCategory=person)(objectClass=user))";

		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly IActiveDirectoryUserLoader userLoader;
		private readonly ILoggerService loggerService;
		private readonly Func<IStopwatch> stopwatchFactory;

		public MonitoredUserEnumerator(IAdDataAccessProvider adDataAccessProvider, IActiveDirectoryUserLoader userLoader, ILoggerService loggerService, Func<IStopwatch> stopwatchFactory)
		{
			this.adDataAccessProvider = adDataAccessProvider;
			this.userLoader = userLoader;
			this.loggerService = loggerService;
			this.stopwatchFactory = stopwatchFactory;
		}

		/// <summary>
		/// Hands each user under policy to onUser, with EffectivePolicyName and IsUnderAnyPolicy set.
		/// Users whose objectGUID cannot be read go to the skipper. Returns the number of users in the domain.
		/// </summary>
		public int EnumerateUsers(GarsaviaForAdSharedSettings settings, IAdAccessIssueStatusReporter ldapObjectSkipper,
			CancellationToken cancelToken, Action<ActiveDirectoryUser> onUser)
		{
			int domainUserCount = 0;
			var stopwatch = stopwatchFactory();
			stopwatch.ExecuteTimed(() =>
			{
				// Keyed by normalized DN, without case, so policy paths and member values are
				// compared in the same form.
				var users = new Dictionary<string, ActiveDirectoryUser>(StringComparer.OrdinalIgnoreCase);
				string searchBase = adDataAccessProvider.GetDomainNamingContexts().DefaultNamingContext;
				adDataAccessProvider.PagedSearch(searchBase, SearchScope.Subtree, UserFilter, userLoader.Attributes, record =>
				{
					var user = userLoader.Load(record);
					if (user == null)
					{
						ldapObjectSkipper.ReportSkippedObject(record, "objectGUID");
						return;
					}
					users[Normalize(record.DistinguishedName)] = user;
				}, cancelToken);
				// Counts only the users that loaded. A cancelled search gives a partial count.
				domainUserCount = users.Count;

				// found.Add filters out any DN already handed out. A user under several policies,
				// or named twice in one policy, goes to onUser once, under the first enabled
				// policy in order.
				var found = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				foreach (var policy in settings.EnabledMonitoringPolicies)
				{
					foreach (string dn in PolicyUserDns(policy.MonitoredUsers, users, cancelToken).Where(found.Add))
					{
						// On cancel the lambda returns early. The debug line is still written and
						// the count returned.
						if (cancelToken.IsCancellationRequested)
						{
							return;
						}
						// The loaded user object itself is changed before it is handed out.
						var user = users[dn];
						user.EffectivePolicyName = policy.DisplayName;
						user.IsUnderAnyPolicy = true;
						onUser(user);
					}
				}
			});

			loggerService.Debug(LogEventCategory.AdAccess, LogEventFunctionalArea.AdQuery,
				$"Enumerated the users under policy among {domainUserCount} domain user(s) in {stopwatch.GetElapsedText()}.");
			return domainUserCount;
		}

		/// <summary>
		/// The enabled policy the user is under, or null.
		/// </summary>
		public GarsaviaForAdSharedSettingsV5.MonitoringPolicy FindEffectivePolicy(GarsaviaForAdSharedSettings settings, string nativeGuid,
			IAdAccessIssueStatusReporter ldapObjectSkipper, CancellationToken cancelToken)
		{
			string policyName = null;
			// Walks the whole domain for one user. Policies are matched back by display name, so
			// with two enabled policies of the same name the first is returned.
			EnumerateUsers(settings, ldapObjectSkipper, cancelToken, user =>
			{
				if (string.Equals(user.NativeGuid, nativeGuid, StringComparison.OrdinalIgnoreCase))
				{
					policyName = user.EffectivePolicyName;
				}
			});
			return policyName == null ? null : settings.EnabledMonitoringPolicies.FirstOrDefault(x => x.DisplayName == policyName);
		}

		private IEnumerable<string> PolicyUserDns(GarsaviaForAdSharedSettingsV5.MonitoredEntities entities, Dictionary<string, ActiveDirectoryUser> users, CancellationToken cancelToken)
		{
			foreach (var entry in entities.Users)
			{
				// The native GUID is tried first, so a moved or renamed user is still found. The
				// path is used only when no GUID matches. An entry whose DN is not a known user
				// yields nothing.
				string dn = users.FirstOrDefault(x => !string.IsNullOrEmpty(entry.NativeGuid) && string.Equals(x.Value.NativeGuid, entry.NativeGuid, StringComparison.OrdinalIgnoreCase)).Key
					?? Normalize(entry.Path);
				if (dn != null && users.ContainsKey(dn))
				{
					yield return dn;
				}
			}

			// Any depth below the container counts. For example, "CN=A,OU=X,OU=Sales,DC=c" is
			// under "OU=Sales,DC=c". The container itself does not match.
			foreach (string container in entities.ContainersOUs.Select(x => Normalize(x.Path)).Where(x => x != null))
			{
				foreach (string dn in users.Keys.Where(x => x.EndsWith("," + container, StringComparison.OrdinalIgnoreCase)))
				{
					yield return dn;
				}
			}

			// Each group is read at most once, so cyclic or repeated nesting ends.
			var visitedGroups = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			var groups = new Queue<string>(entities.Groups.Select(x => Normalize(x.Path)).Where(x => x != null));
			// Cancellation ends the group walk between groups.
			while (groups.Count > 0 && !cancelToken.IsCancellationRequested)
			{
				string group = groups.Dequeue();
				if (!visitedGroups.Add(group))
				{
					continue;
				}
				// A base search with a group filter returns nothing for a member that is not a
				// group, so such members end quietly.
				var members = adDataAccessProvider.GetChildObjects(group, SearchScope.Base, "(objectClass=group)", new[] { "member" }, cancelToken)
					.SelectMany(x => x.Attributes["member"]?.Values ?? new object[0]).OfType<string>().Select(Normalize);
				foreach (string member in members)
				{
					// With DisableRecursion only direct user members count. Otherwise every
					// non-user member is queued as a possible group.
					if (users.ContainsKey(member))
					{
						yield return member;
					}
					else if (!entities.DisableRecursion)
					{
						groups.Enqueue(member);
					}
				}
			}
		}

		/// <summary>
		/// The distinguished name of a path, which may be given as LDAP://[server/]dn.
		/// </summary>
		private static string Normalize(string path)
		{
			if (string.IsNullOrWhiteSpace(path))
			{
				return null;
			}
			if (path.StartsWith("LDAP://", StringComparison.OrdinalIgnoreCase))
			{
				path = path.Substring(7);
				int slash = path.IndexOf('/');
				path = slash >= 0 ? path.Substring(slash + 1) : path;
			}
			// Keys and policy paths both pass through here, so they share one form.
			return DistinguishedName.Create(path).ToString();
		}
	}
}
