using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using ZalroLia.Abstract;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Models.Ldap;
using GarsaviaSharedCode.Models.PolicyEnforcement;

namespace ZalroLia.Concrete
{
	/// <summary>
	/// The first scan of the domain: every user's NT hash is looked up with the Garsavia API. A hash
	/// the API knows is compromised; an empty password is weak. The account flags come from the
	/// directory. Licences are not counted here: the results say when the users are more than the
	/// plan allows, and the results form tells the user.
	/// </summary>
	public class InitialScanProvider : IInitialScanProvider
	{
		private const string UserFilter = "(&(objectCategory=person)(objectClass=user))";
		private const string EmptyPasswordNtHash = "31d6cfe0d16ae931b73c59d7e0c089c0";
		private const int PasswordNeverExpiresFlag = 0x10000;
		private const int PasswordExpiredFlag = 0x800000;
		private static readonly TimeSpan StaleAfter = TimeSpan.FromDays(90);
		private static readonly string[] PrivilegedGroups = { "CN=Domain Admins,", "CN=Enterprise Admins,", "CN=Administrators,", "CN=Schema Admins," };
		private static readonly string[] Attributes = { "sAMAccountName", "mail", "objectGUID", "userAccountControl", "pwdLastSet", "lastLogonTimestamp", "whenCreated", "memberOf", "adminCount" };

		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly IGarsaviaApiClient apiClient;
		private readonly IGarsaviaLicenseManager licenseManager;
		private readonly ITaskFactory taskFactory;
		private readonly IDateTimeProvider dateTimeProvider;
		private readonly ILoggerService loggerService;

		public InitialScanProvider(IAdDataAccessProvider adDataAccessProvider, IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager,
			ITaskFactory taskFactory, IDateTimeProvider dateTimeProvider, ILoggerService loggerService)
		{
			this.adDataAccessProvider = adDataAccessProvider;
			this.apiClient = apiClient;
			this.licenseManager = licenseManager;
			this.taskFactory = taskFactory;
			this.dateTimeProvider = dateTimeProvider;
			this.loggerService = loggerService;
		}

		/// <summary>
		/// Progress is (total, done, text). Completion always comes, with Error set when the scan
		/// failed or was cancelled.
		/// </summary>
		public ITask ExecuteScanAsync(CancellationToken cancelToken, Action<int, int, string> progressAction, Action<InitialScanResults> completedAction)
		{
			return taskFactory.Run(() =>
			{
				InitialScanResults results;
				try
				{
					results = Scan(cancelToken, progressAction);
				}
				catch (Exception ex)
				{
					if (!(ex is OperationCanceledException))
					{
						loggerService.Error(LogEventCategory.DirectoryVisibility, LogEventFunctionalArea.DirectoryVisibility, ex, $"The initial scan failed: {ex.Message}");
					}
					results = new InitialScanResults(new InitialScanResultItem[0]) { Error = ex };
				}
				completedAction(results);
			});
		}

		private InitialScanResults Scan(CancellationToken cancelToken, Action<int, int, string> progressAction)
		{
			progressAction(0, 0, "Reading the users of the domain.");
			var records = new List<LdapDirectoryObject>();
			adDataAccessProvider.PagedSearch(adDataAccessProvider.GetDomainNamingContexts().DefaultNamingContext, SearchScope.Subtree, UserFilter, Attributes, records.Add, cancelToken);
			progressAction(records.Count, 0, "Reading the password hashes.");
			var hashes = adDataAccessProvider.ReadUserPasswordHashes(cancelToken);
			string domain = adDataAccessProvider.GetDomainAttributes(null).DomainDnsName;

			var items = new List<InitialScanResultItem>();
			var hashOf = new Dictionary<InitialScanResultItem, string>();
			foreach (var record in records)
			{
				cancelToken.ThrowIfCancellationRequested();
				var item = Item(record);
				progressAction(records.Count, items.Count, $"Checking: {item.AccountName}");
				string nativeGuid = record.Attributes["objectGUID"]?.Value?.AsNativeGuid();
				if (nativeGuid != null && hashes.TryGetValue(nativeGuid, out string hash) && !string.IsNullOrEmpty(hash))
				{
					hashOf[item] = hash.ToLowerInvariant();
					item.Sha2OfNtlmHash = Sha256(hash.ToLowerInvariant());
					Check(item, domain, hash);
				}
				items.Add(item);
			}

			var sharing = hashOf.GroupBy(x => x.Value).ToDictionary(g => g.Key, g => g.Count());
			foreach (var entry in hashOf)
			{
				entry.Key.NumberOfAccountsWithSameHash = sharing[entry.Value] - 1;
			}
			progressAction(records.Count, items.Count, "Scan complete.");
			return new InitialScanResults(items) { ExceededLicensedUserCount = licenseManager.ExceedsAvailableLicenseCount(items.Count) };
		}

		private void Check(InitialScanResultItem item, string domain, string hash)
		{
			var reasons = new Dictionary<PasswordRejectionReason, MatchAttributesBase>();
			if (apiClient.IsPasswordCompromised(domain, PasswordCheckUsageType.ContinuousMonitoring, null, hash))
			{
				item.BadPassword = item.Exposed = true;
				reasons[PasswordRejectionReason.Compromised] = null;
			}
			else if (string.Equals(hash, EmptyPasswordNtHash, StringComparison.OrdinalIgnoreCase))
			{
				item.BadPassword = true;
				reasons[PasswordRejectionReason.MinimumLength] = null;
			}
			item.RejectReasons = reasons;
		}

		private InitialScanResultItem Item(LdapDirectoryObject record)
		{
			int accountControl = Int(record, "userAccountControl");
			return new InitialScanResultItem
			{
				AccountName = record.Attributes["sAMAccountName"]?.Value as string,
				AccountEmail = record.Attributes["mail"]?.Value as string,
				IsAdministrator = Int(record, "adminCount") == 1
					|| (record.Attributes["memberOf"]?.Values ?? new object[0]).OfType<string>().Any(g => PrivilegedGroups.Any(p => g.StartsWith(p, StringComparison.OrdinalIgnoreCase))),
				PasswordNeverExpires = (accountControl & PasswordNeverExpiresFlag) != 0,
				PasswordExpired = (accountControl & PasswordExpiredFlag) != 0 || record.Attributes["pwdLastSet"]?.Value as string == "0",
				AccountStale = IsStale(record),
			};
		}

		/// <summary>
		/// No logon for 90 days; an account that never logged on counts from its creation.
		/// </summary>
		private bool IsStale(LdapDirectoryObject record)
		{
			DateTime? lastActivity = null;
			if (long.TryParse(record.Attributes["lastLogonTimestamp"]?.Value as string, out long fileTime) && fileTime > 0)
				lastActivity = DateTime.FromFileTimeUtc(fileTime);
			else if (DateTime.TryParseExact(record.Attributes["whenCreated"]?.Value as string, "yyyyMMddHHmmss.0Z", CultureInfo.InvariantCulture,
				DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime created))
				lastActivity = created;
			return lastActivity.HasValue && dateTimeProvider.UtcNow - lastActivity.Value > StaleAfter;
		}

		private static int Int(LdapDirectoryObject record, string attribute)
		{
			int.TryParse(record.Attributes[attribute]?.Value as string, out int value);
			return value;
		}

		private static string Sha256(string text)
		{
			using (var sha = SHA256.Create())
			{
				return BitConverter.ToString(sha.ComputeHash(Encoding.ASCII.GetBytes(text))).Replace("-", string.Empty);
			}
		}
	}
}
