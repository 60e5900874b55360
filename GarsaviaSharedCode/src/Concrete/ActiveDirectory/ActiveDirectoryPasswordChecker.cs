using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Concrete.EntitySearch.Enumeration;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Models.PolicyEnforcement;
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;

namespace GarsaviaSharedCode.Concrete.ActiveDirectory
{
	/// <summary>
	/// Checks a password against the user's policy: its length rules and the custom dictionary (unless
	/// the policy looks at exposed passwords only), then the API's list of compromised passwords, and
	/// with fuzzy matching also the password without its trailing digits and symbols. Each step is
	/// told through the context's notifications; the password itself is never logged.
	/// </summary>
	public class ActiveDirectoryPasswordChecker : IActiveDirectoryPasswordChecker
	{
		private readonly IGarsaviaApiClient apiClient;
		private readonly ICompositeSettingsProvider settingsProvider;
		private readonly MonitoredUserEnumerator userEnumerator;
		private readonly Func<IAdAccessIssueStatusReporter> statusReporterFactory;
		private readonly ILoggerService loggerService;

		public ActiveDirectoryPasswordChecker(IGarsaviaApiClient apiClient, ICompositeSettingsProvider settingsProvider, MonitoredUserEnumerator userEnumerator,
			Func<IAdAccessIssueStatusReporter> statusReporterFactory, ILoggerService loggerService)
		{
			this.apiClient = apiClient;
			this.settingsProvider = settingsProvider;
			this.userEnumerator = userEnumerator;
			this.statusReporterFactory = statusReporterFactory;
			this.loggerService = loggerService;
		}

		public CheckPasswordOperationResult CheckPasswordOperation(CheckPasswordOperationContext context)
		{
			var settings = context.CompositeSettings?.SharedSettings;
			string password = context.PasswordToCheck ?? context.User?.Password;
			if (settings == null || context.User == null || string.IsNullOrEmpty(password))
			{
				context.Notify(CheckPasswordOperationNotificationType.Error, "Nothing to check: the user, the password or the settings are missing.");
				return new CheckPasswordOperationResult { DidNotCheck = true };
			}

			string name = context.User.SamAccountName ?? context.User.NativeGuid;
			var policy = context.HomeDomainMonitoringPolicy ?? FindPolicy(context, settings);
			if (policy == null)
			{
				context.Notify(CheckPasswordOperationNotificationType.Error, $"{name} is not under any enabled monitoring policy.");
				return new CheckPasswordOperationResult { DidNotCheck = true };
			}

			context.Notify(CheckPasswordOperationNotificationType.Verbose, $"Checking the password of {name} against the policy '{policy.DisplayName}'.");
			var matches = new List<PasswordCheckMatchType>();
			var rules = policy.PasswordPolicy;
			if (!rules.ExposedPasswordsOnly)
			{
				CheckRules(context, rules, settings.CustomPasswordDictionary, password, matches);
			}

			string domain = settingsProvider.CurrentDomainDnsName;
			string root = new string(password.Reverse().SkipWhile(ch => !char.IsLetter(ch)).Reverse().ToArray());
			if (apiClient.IsPasswordCompromised(domain, PasswordCheckUsageType.PasswordChange, password, null))
			{
				matches.Add(PasswordCheckMatchType.Compromised);
				context.Notify(CheckPasswordOperationNotificationType.Compromised, "The password was found among compromised passwords.");
			}
			else if (rules.FuzzyPasswordMatching && root.Length > 0 && root != password
				&& apiClient.IsPasswordCompromised(domain, PasswordCheckUsageType.PasswordChange, root, null))
			{
				matches.Add(PasswordCheckMatchType.FuzzyCompromised);
				context.Notify(CheckPasswordOperationNotificationType.Compromised, "The password is a close variant of a compromised password.");
			}
			else
			{
				context.Notify(CheckPasswordOperationNotificationType.Good, "The password was not found among compromised passwords.");
			}

			if (!context.SkipLogging)
			{
				loggerService.Info(LogEventCategory.Algorithm, LogEventFunctionalArea.PasswordMonitoring,
					$"Checked the password of {name} under the policy '{policy.DisplayName}': {(matches.Any() ? string.Join(", ", matches) : "no match")}.");
			}
			return new CheckPasswordOperationResult
			{
				PasswordIntegrity = matches.Any() ? PasswordIntegrityStatus.Error : PasswordIntegrityStatus.Valid,
				MatchResults = matches.ToArray()
			};
		}

		private static void CheckRules(CheckPasswordOperationContext context, PasswordPolicySettings rules, CustomPasswordDictionarySettings dictionary,
			string password, List<PasswordCheckMatchType> matches)
		{
			if (rules.MinimumPasswordLengthPolicy.Enabled && password.Length < rules.MinimumPasswordLengthPolicy.MinimumLength)
			{
				matches.Add(PasswordCheckMatchType.MinimumLength);
				context.Notify(CheckPasswordOperationNotificationType.Error, $"The password is shorter than {rules.MinimumPasswordLengthPolicy.MinimumLength} characters.");
			}
			if (rules.MaximumPasswordLengthPolicy.Enabled && password.Length > rules.MaximumPasswordLengthPolicy.MaximumLength)
			{
				matches.Add(PasswordCheckMatchType.MaximumLength);
				context.Notify(CheckPasswordOperationNotificationType.Error, $"The password is longer than {rules.MaximumPasswordLengthPolicy.MaximumLength} characters.");
			}
			string word = dictionary?.Enabled == true
				? dictionary.DictionaryEntries?.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x) && password.IndexOf(x.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)
				: null;
			if (word != null)
			{
				matches.Add(PasswordCheckMatchType.LocalDictionary);
				context.Notify(CheckPasswordOperationNotificationType.Error, $"The password contains the custom dictionary word '{word.Trim()}'.");
			}
		}

		/// <summary>
		/// The default policy when enabled policies are not looked at, otherwise the policy the user is under.
		/// </summary>
		private MonitoringPolicy FindPolicy(CheckPasswordOperationContext context, GarsaviaForAdSharedSettings settings)
		{
			if (context.SkipCheckingEnabledMonitoringPolicies)
			{
				return settings.DefaultMonitoringPolicy;
			}

			string policyName = null;
			var statusReporter = statusReporterFactory();
			statusReporter.Begin(AdAccessSource.TestPasswordLookup);
			userEnumerator.EnumerateUsers(settings, statusReporter, CancellationToken.None, user =>
			{
				if (string.Equals(user.NativeGuid, context.User.NativeGuid, StringComparison.OrdinalIgnoreCase))
				{
					policyName = user.EffectivePolicyName;
				}
			});
			statusReporter.End();
			return policyName == null ? null : settings.EnabledMonitoringPolicies.FirstOrDefault(x => x.DisplayName == policyName);
		}
	}
}
