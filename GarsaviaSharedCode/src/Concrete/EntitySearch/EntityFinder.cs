using System;
using System.Collections.Concurrent;
using System.DirectoryServices;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.EntitySearch;
using GarsaviaSharedCode.Abstract.EntitySearch.Enumeration;
using GarsaviaSharedCode.Models.EntitySearch;
using GarsaviaSharedCode.Models.Ldap.Filters;

namespace GarsaviaSharedCode.Concrete.EntitySearch
{
	/// <summary>
	/// Finds users of the machine's domain by sAMAccountName, user principal name or native GUID.
	/// </summary>
	public class EntityFinder : IEntityFinder
	{
		private const string UserFilter = "(&(objectCategory=person)(objectClass=user))";
		private static readonly Regex NativeGuidPattern = new Regex("^[0-9a-fA-F]{32}$");

		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly IActiveDirectoryUserLoader userLoader;
		private readonly ConcurrentDictionary<string, ActiveDirectoryUser> cache = new ConcurrentDictionary<string, ActiveDirectoryUser>(StringComparer.OrdinalIgnoreCase);

		public EntityFinder(IAdDataAccessProvider adDataAccessProvider, IActiveDirectoryUserLoader userLoader)
		{
			this.adDataAccessProvider = adDataAccessProvider;
			this.userLoader = userLoader;
		}

		public bool DoesUserExist(string nativeGuid)
		{
			return adDataAccessProvider.ObjectExists(null, nativeGuid);
		}

		/// <summary>
		/// Users found are kept for later lookups with useCache; a miss is not kept.
		/// </summary>
		public ActiveDirectoryUser LookupUser(string name, bool useCache)
		{
			// Blank names return null without any search.
			if (string.IsNullOrWhiteSpace(name))
			{
				return null;
			}
			// Cache keys ignore case, so "JDoe" and "jdoe" share an entry. With useCache false the
			// search always runs and refreshes the entry.
			if (useCache && cache.TryGetValue(name, out var cached))
			{
				return cached;
			}

			string searchBase = adDataAccessProvider.GetDomainNamingContexts().DefaultNamingContext;
			ActiveDirectoryUser user;
			// A name of exactly 32 hex digits is always taken as a native GUID, never as an
			// account name. This reads every user of the domain.
			if (NativeGuidPattern.IsMatch(name))
			{
				// objectGUID is binary, so the users are matched here rather than in the filter.
				user = adDataAccessProvider.GetChildObjects(searchBase, SearchScope.Subtree, UserFilter, userLoader.Attributes, CancellationToken.None)
					.Select(userLoader.Load)
					.FirstOrDefault(x => string.Equals(x?.NativeGuid, name, StringComparison.OrdinalIgnoreCase));
			}
			else
			{
				// Either attribute may match. The first record that loads is taken.
				string names = new LdapFilterBuilder().UsingOperator(LdapFilterExpressionOperator.Or)
					.AddCriterion("sAMAccountName", LdapFilterCriterionOperator.Equal, name)
					.AddCriterion("userPrincipalName", LdapFilterCriterionOperator.Equal, name)
					.Build();
				user = adDataAccessProvider.GetChildObjects(searchBase, SearchScope.Subtree, $"(&{UserFilter}{names})", userLoader.Attributes, CancellationToken.None)
					.Select(userLoader.Load)
					.FirstOrDefault(x => x != null);
			}

			// A miss is not kept, so a user created later is found on the next lookup.
			if (user != null)
			{
				cache[name] = user;
			}
			return user;
		}
	}
}
