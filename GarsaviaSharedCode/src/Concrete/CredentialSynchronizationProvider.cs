using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Concrete.EntitySearch.Enumeration;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Fills the credential cache from the directory: each user under an enabled monitoring policy with
	/// the NT hash the directory holds. A new user or a changed hash is saved with LastCheck cleared so
	/// it is checked again; users no longer under policy are removed, unless some objects were skipped.
	/// </summary>
	public class CredentialSynchronizationProvider : ICredentialSynchronizationProvider
	{
		private readonly IReadOnlySharedSettingsProvider sharedSettingsProvider;
		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly MonitoredUserEnumerator userEnumerator;
		private readonly ISecureUserCredentialStorage credentialStorage;
		private readonly IAdAccessIssueStatusReporter ldapObjectSkipper;
		private readonly ILoggerService loggerService;

		public CredentialSynchronizationProvider(IReadOnlySharedSettingsProvider sharedSettingsProvider, IAdDataAccessProvider adDataAccessProvider,
			MonitoredUserEnumerator userEnumerator, ISecureUserCredentialStorage credentialStorage,
			IAdAccessIssueStatusReporter ldapObjectSkipper, ILoggerService loggerService)
		{
			this.sharedSettingsProvider = sharedSettingsProvider;
			this.adDataAccessProvider = adDataAccessProvider;
			this.userEnumerator = userEnumerator;
			this.credentialStorage = credentialStorage;
			this.ldapObjectSkipper = ldapObjectSkipper;
			this.loggerService = loggerService;
		}

		public void Execute(CancellationToken cancelToken)
		{
			var settings = sharedSettingsProvider.Load();
			// Without settings nothing is read, saved or removed.
			if (settings == null)
			{
				return;
			}

			var hashes = adDataAccessProvider.ReadUserPasswordHashes(cancelToken);
			var policyUsers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			int changed = 0;
			// Begin clears skips from earlier runs; End sits in finally, so skips are logged even
			// when enumeration throws.
			ldapObjectSkipper.Begin(AdAccessSource.MonitoringSync);
			try
			{
				userEnumerator.EnumerateUsers(settings, ldapObjectSkipper, cancelToken, user =>
				{
					// Added before the hash check, so a user with no hash still counts as under
					// policy and keeps any cached entry.
					policyUsers.Add(user.NativeGuid);
					if (!hashes.TryGetValue(user.NativeGuid, out string hash) || hash == null)
					{
						return;
					}
					credentialStorage.PerformWithUserCredentialLock(user.NativeGuid, () =>
					{
						var cached = credentialStorage.Load(user.NativeGuid);
						// Same hash and account name: nothing is saved.
						if (cached != null && string.Equals(cached.NtHash, hash, StringComparison.OrdinalIgnoreCase) && cached.SamAccountName == user.SamAccountName)
						{
							return;
						}
						// Hashes are stored lower-case and compared ignoring case.
						var credentials = new ActiveDirectoryUserCredentials { NativeGuid = user.NativeGuid, SamAccountName = user.SamAccountName, NtHash = hash.ToLowerInvariant() };
						// Only the account name changed, so LastCheck is kept and the user is not
						// checked again; a new hash leaves LastCheck cleared.
						if (cached != null && string.Equals(cached.NtHash, hash, StringComparison.OrdinalIgnoreCase))
						{
							credentials.LastCheck = cached.LastCheck;
						}
						if (credentialStorage.Save(credentials, true) == SaveCredentialResult.OK)
						{
							changed++;
						}
					});
				});
			}
			finally
			{
				ldapObjectSkipper.End();
			}

			// Records are removed only after a complete, uncancelled run; a user merely left
			// unread would otherwise lose their entry.
			if (cancelToken.IsCancellationRequested || ldapObjectSkipper.GetSkippedObjects().Any())
			{
				return;
			}
			// Count with Delete as predicate deletes every record not under policy and counts
			// those where Delete returned true.
			int removed = credentialStorage.ListAllUserRecords().Where(x => !policyUsers.Contains(x)).Count(credentialStorage.Delete);
			loggerService.Info(LogEventCategory.CredentialCache, LogEventFunctionalArea.DataSynchronization,
				$"Credential sync: {policyUsers.Count} user(s) under policy, {changed} saved, {removed} removed.");
		}
	}
}
