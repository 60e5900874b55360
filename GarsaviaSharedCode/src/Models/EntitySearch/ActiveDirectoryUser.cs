using System;
using System.Linq;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;

namespace GarsaviaSharedCode.Models.EntitySearch
{
	/// <summary>
	/// A user of the domain as shown in the reports. Stored as JSON in the report cache.
	/// </summary>
	public class ActiveDirectoryUser
	{
		public string NativeGuid { get; set; }

		public string Username { get; set; }

		public string SamAccountName { get; set; }

		public string FirstName { get; set; }

		public string LastName { get; set; }

		public string Email { get; set; }

		public bool IsActive { get; set; }

		public bool IsPrivilegedAccount { get; set; }

		public bool IsUnderAnyPolicy { get; set; }

		public string EffectivePolicyName { get; set; }

		public bool EffectivePolicyNotifyUser { get; set; }

		/// <summary>
		/// Password checked on change (CPP), credential monitoring (CM) and password monitoring (PM).
		/// </summary>
		public bool CppEnabled { get; set; }

		public bool CmEnabled { get; set; }

		public bool PmEnabled { get; set; }

		public bool IsCompromised { get; set; }

		public bool IsPasswordCompromised { get; set; }

		public DateTime? CompromisedOn { get; set; }

		/// <summary>
		/// The compromise kind as text, for the CSV.
		/// </summary>
		public string CompromiseType { get; set; }

		public UserCompromiseData CompromiseData { get; set; }

		public UserMonitoringData MonitoringData { get; set; }

		/// <summary>
		/// Group of the users that share one password hash.
		/// </summary>
		public string PwdGrouping { get; set; }

		public bool FailedToCalcPwdGrouping { get; set; }

		public string RemediationPolicyNameAppliedText { get; set; }

		public string RemediationActionAppliedText { get; set; }

		public string RemediationActionStatusText { get; set; }

		public string StatusText { get; set; }

		public string StatusTextForCsv { get; set; }

		public string PasswordMonitorStatusText { get; set; }

		public string PasswordMonitorStatusHintText { get; set; }

		public string CredentialMonitorStatusText { get; set; }

		public string CredentialMonitorStatusHintText { get; set; }

		/// <summary>
		/// Works out the status texts from the monitoring and compromise data and the user's policy.
		/// </summary>
		public void RefreshStatus(IDateTimeProvider dateTimeProvider, GarsaviaForAdSharedSettings settings,
			IMachinePersistentSettings machinePersistentSettings, IGarsaviaLicenseManager licenseManager)
		{
			// Only enabled policies are searched, matched by display name, and the first match
			// wins. Null settings or an unknown name leave the user under no policy, with both
			// monitors off.
			var policy = settings?.EnabledMonitoringPolicies.FirstOrDefault(x => x.DisplayName == EffectivePolicyName);
			IsUnderAnyPolicy = policy != null;
			PmEnabled = policy?.PasswordMonitoring.MonitoringEnabled == true;
			CmEnabled = policy?.CredentialMonitoring.MonitoringEnabled == true;
			EffectivePolicyNotifyUser = policy?.PasswordMonitoring.NotifyAccountUser == true;

			string unprotectedHint = null;
			// Null MonitoringData, or any other status, gives no hint, and the user counts as
			// protected.
			switch (MonitoringData?.ProtectionStatus)
			{
				case UserProtectionStatusType.GarsaviaProtectionNotEnabled:
					unprotectedHint = "Protection is not enabled for this user.";
					break;
				case UserProtectionStatusType.NaughtyList:
					// The wording depends on whether the plan enforces licences.
					unprotectedHint = licenseManager?.Plan?.EnableLicenseEnforcement == true
						? "No licence is left for this user." : "This user is over the licence count.";
					break;
			}

			PasswordMonitorStatusText = MonitorStatus(PmEnabled, unprotectedHint, IsPasswordCompromised);
			PasswordMonitorStatusHintText = PmEnabled ? unprotectedHint : "Password monitoring is off in the user's policy.";
			// A password compromise shows on the password monitor only. The credential monitor
			// counts only other compromises.
			CredentialMonitorStatusText = MonitorStatus(CmEnabled, unprotectedHint, IsCompromised && !IsPasswordCompromised);
			CredentialMonitorStatusHintText = CmEnabled ? unprotectedHint : "Credential monitoring is off in the user's policy.";

			// Precedence: not under policy, then compromised, then unprotected, then protected.
			// Here a compromise outranks a missing protection. In MonitorStatus it is the other
			// way round.
			StatusText = !IsUnderAnyPolicy ? "Not under policy" : IsCompromised ? "Compromised" : unprotectedHint != null ? "Unprotected" : "Protected";
			StatusTextForCsv = StatusText;
			// CompromiseType stays null unless the user is compromised, even when CompromiseData
			// is present.
			CompromiseType = IsCompromised ? CompromiseData?.CompromiseType.ToString() : null;

			// Only the latest item with a requester counts. With none, RemediationActionStatusText
			// keeps whatever value it had.
			var lastOverride = CompromiseData?.ActionHistory.LastOrDefault(x => x.OverrideRequestedBy != null);
			if (lastOverride != null)
			{
				// "g" is the current culture's short date and short time.
				RemediationActionStatusText = $"{lastOverride.ActionTaken} requested by {lastOverride.OverrideRequestedBy} on {lastOverride.OverrideRequestedAt:g}";
			}
		}

		/// <summary>
		/// Order of checks: Off, then Unprotected, then Compromised, then OK.
		/// </summary>
		private static string MonitorStatus(bool enabled, string unprotectedHint, bool compromised)
		{
			if (!enabled)
			{
				return "Off";
			}
			return unprotectedHint != null ? "Unprotected" : compromised ? "Compromised" : "OK";
		}
	}
}
