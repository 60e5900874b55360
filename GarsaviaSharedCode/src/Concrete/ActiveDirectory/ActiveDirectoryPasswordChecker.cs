using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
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
	/// Checks a password against the user's policy: each rule it enables (length, character classes, the
	/// user's login name, first and last name and email address, repeating characters) and the custom
	/// dictionary, then the API's list of compromised passwords. Fuzzy matching undoes case and common leet
	/// substitutions before the names, the dictionary words and the list are compared; root password
	/// detection also looks the password up with its leading and trailing digits and symbols dropped. A
	/// policy that looks at exposed passwords only counts the password itself in the list, not those
	/// variants, which stand for the common passwords of cracking dictionaries. Each step is told through
	/// the context's notifications; the password itself is never logged.
	/// </summary>
	public class ActiveDirectoryPasswordChecker : IActiveDirectoryPasswordChecker
	{
		/// <summary>
		/// Shorter parts of a name (as "li" or "bo") are not looked for in the password.
		/// </summary>
		private const int MinimumNamePartLength = 3;

		private static readonly Dictionary<char, char> LeetSubstitutions = new Dictionary<char, char>
		{
			{ '4', 'a' }, { '@', 'a' }, { '3', 'e' }, { '1', 'l' }, { '!', 'i' }, { '0', 'o' }, { '5', 's' }, { '$', 's' }, { '7', 't' }
		};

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
			CheckRules(context, rules, settings.CustomPasswordDictionary, password, matches);

			string domain = settingsProvider.CurrentDomainDnsName;
			bool Listed(string candidate) => candidate.Length > 0 && apiClient.IsPasswordCompromised(domain, PasswordCheckUsageType.PasswordChange, candidate, null);
			string fuzzy = Normalize(password);
			string root = new string(password.SkipWhile(ch => !char.IsLetter(ch)).Reverse().SkipWhile(ch => !char.IsLetter(ch)).Reverse().ToArray());
			if (Listed(password))
			{
				matches.Add(PasswordCheckMatchType.Compromised);
				context.Notify(CheckPasswordOperationNotificationType.Compromised, "The password was found among compromised passwords.");
			}
			else if (!rules.ExposedPasswordsOnly && rules.FuzzyPasswordMatching && fuzzy != password && Listed(fuzzy))
			{
				matches.Add(PasswordCheckMatchType.FuzzyCompromised);
				context.Notify(CheckPasswordOperationNotificationType.Compromised, "The password is a variant of a compromised password (case or common substitutions).");
			}
			else if (!rules.ExposedPasswordsOnly && rules.RootPasswordDetection && root != password
				&& (Listed(root) || rules.FuzzyPasswordMatching && Normalize(root) != root && Listed(Normalize(root))))
			{
				matches.Add(PasswordCheckMatchType.RootPassword);
				context.Notify(CheckPasswordOperationNotificationType.Compromised, "The root of the password, without its leading and trailing digits and symbols, is a compromised password.");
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
			void Reject(bool broken, PasswordCheckMatchType match, string message)
			{
				if (broken)
				{
					matches.Add(match);
					context.Notify(CheckPasswordOperationNotificationType.Error, message);
				}
			}

			var user = context.User;
			bool fuzzy = rules.FuzzyPasswordMatching;
			int maxRepeats = rules.RepeatingCharacterBlockingMaxAllowed;
			Reject(rules.MinimumPasswordLengthPolicy.Enabled && password.Length < rules.MinimumPasswordLengthPolicy.MinimumLength,
				PasswordCheckMatchType.MinimumLength, $"The password is shorter than {rules.MinimumPasswordLengthPolicy.MinimumLength} characters.");
			Reject(rules.MaximumPasswordLengthPolicy.Enabled && password.Length > rules.MaximumPasswordLengthPolicy.MaximumLength,
				PasswordCheckMatchType.MaximumLength, $"The password is longer than {rules.MaximumPasswordLengthPolicy.MaximumLength} characters.");
			Reject(rules.RequireOneLowercaseChar && !password.Any(char.IsLower), PasswordCheckMatchType.AtLeastOneLowercaseCharacter, "The password has no lowercase character.");
			Reject(rules.RequireOneUppercaseChar && !password.Any(char.IsUpper), PasswordCheckMatchType.AtLeastOneUppercaseCharacter, "The password has no uppercase character.");
			Reject(rules.RequireOneNumber && !password.Any(char.IsDigit), PasswordCheckMatchType.AtLeastOneNumber, "The password has no number.");
			Reject(rules.RequireOneSymbol && password.All(char.IsLetterOrDigit), PasswordCheckMatchType.AtLeastOneSymbol, "The password has no symbol.");
			Reject(rules.RepeatingCharacterBlockingEnabled && Regex.IsMatch(password, @"(.)\1{" + maxRepeats + "}"),
				PasswordCheckMatchType.RepeatingCharacters, $"A character repeats more than {maxRepeats} times in a row.");
			Reject(rules.UserNameBlocking && FindWithin(password, NameParts(user.SamAccountName), fuzzy) != null,
				PasswordCheckMatchType.Username, "The password contains the user's login name.");
			Reject(rules.UserDisplayNameBlocking && FindWithin(password, NameParts(user.DisplayName), fuzzy) != null,
				PasswordCheckMatchType.DisplayName, "The password contains the user's first or last name.");
			Reject(rules.UserEmailBlocking && !string.IsNullOrEmpty(user.Email) && FindWithin(password, new[] { user.Email, user.Email.Split('@')[0] }, fuzzy) != null,
				PasswordCheckMatchType.Email, "The password contains the user's email address.");
			string word = dictionary?.Enabled == true ? FindWithin(password, dictionary.DictionaryEntries, fuzzy) : null;
			Reject(word != null, PasswordCheckMatchType.LocalDictionary, $"The password contains the custom dictionary word '{word}'.");
		}

		/// <summary>
		/// The first of the words that the password holds, ignoring case; with fuzzy matching also after
		/// common leet substitutions are undone on both.
		/// </summary>
		private static string FindWithin(string password, IEnumerable<string> words, bool fuzzy)
		{
			return words?.Select(x => x?.Trim()).FirstOrDefault(x => !string.IsNullOrEmpty(x)
				&& (password.IndexOf(x, StringComparison.OrdinalIgnoreCase) >= 0 || fuzzy && Normalize(password).Contains(Normalize(x))));
		}

		/// <summary>
		/// A name and its parts split at anything but letters and digits ("bob.nguyen", "bob", "nguyen").
		/// </summary>
		private static IEnumerable<string> NameParts(string name)
		{
			return string.IsNullOrWhiteSpace(name) ? new string[0]
				: new[] { name }.Concat(Regex.Split(name, @"[^\p{L}\p{N}]+")).Where(x => x.Length >= MinimumNamePartLength);
		}

		/// <summary>
		/// Lower case, with common leet substitutions undone ("g30RGi3" gives "georgie").
		/// </summary>
		private static string Normalize(string text)
		{
			return new string(text.ToLowerInvariant().Select(ch => LeetSubstitutions.TryGetValue(ch, out char letter) ? letter : ch).ToArray());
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

			var statusReporter = statusReporterFactory();
			statusReporter.Begin(AdAccessSource.TestPasswordLookup);
			var policy = userEnumerator.FindEffectivePolicy(settings, context.User.NativeGuid, statusReporter, CancellationToken.None);
			statusReporter.End();
			return policy;
		}
	}
}
