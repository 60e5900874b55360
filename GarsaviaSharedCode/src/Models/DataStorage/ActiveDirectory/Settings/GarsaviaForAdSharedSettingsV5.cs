using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings
{
	/// <summary>
	/// Version 5 of the shared settings: monitoring policies, each with its own users and rules.
	/// </summary>
	public class GarsaviaForAdSharedSettingsV5 : GarsaviaForAdSharedSettings
	{
		public AdministrationSettings Administration { get; set; } = new AdministrationSettings();

		/// <summary>
		/// Monitoring of passwords or credentials within a policy.
		/// </summary>
		public class PasswordMonitoringControl
		{
			public bool MonitoringEnabled { get; set; }

			public RemediationActionType RemediationAction { get; set; }

			/// <summary>
			/// Hours before a delayed action is taken.
			/// </summary>
			public int RemediationDelay { get; set; }

			public bool NotifyAccountUser { get; set; }
		}

		/// <summary>
		/// The users, groups and containers a policy applies to.
		/// </summary>
		public class MonitoredEntities
		{
			public ActiveDirectoryPathV5[] Users { get; set; } = new ActiveDirectoryPathV5[0];

			public ActiveDirectoryPathV5[] Groups { get; set; } = new ActiveDirectoryPathV5[0];

			public ActiveDirectoryPathV5[] ContainersOUs { get; set; } = new ActiveDirectoryPathV5[0];

			/// <summary>
			/// Only the direct members of the groups count.
			/// </summary>
			public bool DisableRecursion { get; set; }
		}

		public class MinimumPasswordLength
		{
			public bool Enabled { get; set; }

			public int MinimumLength { get; set; }
		}

		public class MaximumPasswordLength
		{
			public bool Enabled { get; set; }

			public int MaximumLength { get; set; }
		}

		/// <summary>
		/// Rules a password must follow under a policy.
		/// </summary>
		public class PasswordPolicySettings
		{
			/// <summary>
			/// Only passwords exposed in breaches count as compromised: the password itself, not its fuzzy or
			/// root variants (the common passwords of cracking dictionaries). Shown as "Reject common passwords", inverted.
			/// </summary>
			public bool ExposedPasswordsOnly { get; set; }

			public bool FuzzyPasswordMatching { get; set; }

			public bool EnforceOnPasswordChange { get; set; }

			public bool EnforceOnPasswordReset { get; set; }

			public bool RequireOneLowercaseChar { get; set; }

			public bool RequireOneUppercaseChar { get; set; }

			public bool RequireOneNumber { get; set; }

			public bool RequireOneSymbol { get; set; }

			/// <summary>
			/// The password is also checked with leading and trailing digits and symbols dropped.
			/// </summary>
			public bool RootPasswordDetection { get; set; }

			public bool UserDisplayNameBlocking { get; set; }

			public bool UserNameBlocking { get; set; }

			public bool UserEmailBlocking { get; set; }

			public bool PasswordSimilarityBlockingEnabled { get; set; }

			/// <summary>
			/// Edits needed between the current and the new password.
			/// </summary>
			public int PasswordSimilarityMinimumRequiredDistance { get; set; }

			public bool PasswordSimilarityNormalizePasswordFirst { get; set; }

			public bool RepeatingCharacterBlockingEnabled { get; set; }

			/// <summary>
			/// The most times one character may repeat in a row.
			/// </summary>
			public int RepeatingCharacterBlockingMaxAllowed { get; set; }

			public MinimumPasswordLength MinimumPasswordLengthPolicy { get; set; } = new MinimumPasswordLength();

			public MaximumPasswordLength MaximumPasswordLengthPolicy { get; set; } = new MaximumPasswordLength();
		}

		/// <summary>
		/// A monitoring policy.
		/// </summary>
		public class MonitoringPolicy
		{
			public string Id { get; set; }

			public string Name { get; set; }

			/// <summary>
			/// The name, or the id when there is no name.
			/// </summary>
			[Newtonsoft.Json.JsonIgnore]
			public string DisplayName => string.IsNullOrWhiteSpace(Name) ? Id : Name;

			public bool IsDefault { get; set; }

			public bool Disabled { get; set; }

			public MonitoredEntities MonitoredUsers { get; set; } = new MonitoredEntities();

			public PasswordMonitoringControl PasswordMonitoring { get; set; } = new PasswordMonitoringControl();

			public PasswordMonitoringControl CredentialMonitoring { get; set; } = new PasswordMonitoringControl();

			public PasswordPolicySettings PasswordPolicy { get; set; } = new PasswordPolicySettings();
		}
	}
}
