using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.EntitySearch.Enumeration;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.EntitySearch;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Models.PolicyEnforcement;
using ObveRio.Abstract;
using ObveRio.Models;

namespace ObveRio.Concrete
{
	/// <summary>
	/// The daily Password Monitoring check: each cached user under a policy with Password Monitoring on
	/// whose LastCheck is more than a day old has the NT hash looked up once. A match on an account
	/// without a tracking record is handed to the remediation provider. LastCheck is set either way.
	/// </summary>
	public class UserCredentialChecker : IUserCredentialChecker
	{
		private static readonly TimeSpan CheckInterval = TimeSpan.FromDays(1);

		private readonly ICpmMonitoredUserEnumerator userEnumerator;
		private readonly ISecureUserCredentialStorage credentialStorage;
		private readonly IGarsaviaApiClient apiClient;
		private readonly IDelayedRemediationCompromiseChecker compromiseChecker;
		private readonly ICompromiseRemediationProvider remediationProvider;
		private readonly IGarsaviaAlertQueue alertQueue;
		private readonly ICompositeSettingsProvider settingsProvider;
		private readonly IAdAccessIssueStatusReporter ldapObjectSkipper;
		private readonly IDateTimeProvider dateTimeProvider;
		private readonly ILoggerService loggerService;

		public UserCredentialChecker(ICpmMonitoredUserEnumerator userEnumerator, ISecureUserCredentialStorage credentialStorage, IGarsaviaApiClient apiClient,
			IDelayedRemediationCompromiseChecker compromiseChecker, ICompromiseRemediationProvider remediationProvider, IGarsaviaAlertQueue alertQueue,
			ICompositeSettingsProvider settingsProvider, IAdAccessIssueStatusReporter ldapObjectSkipper, IDateTimeProvider dateTimeProvider, ILoggerService loggerService)
		{
			this.userEnumerator = userEnumerator;
			this.credentialStorage = credentialStorage;
			this.apiClient = apiClient;
			this.compromiseChecker = compromiseChecker;
			this.remediationProvider = remediationProvider;
			this.alertQueue = alertQueue;
			this.settingsProvider = settingsProvider;
			this.ldapObjectSkipper = ldapObjectSkipper;
			this.dateTimeProvider = dateTimeProvider;
			this.loggerService = loggerService;
		}

		/// <summary>
		/// The pause between two users; none by default.
		/// </summary>
		public TimeSpan Throttle { get; set; } = TimeSpan.Zero;

		/// <summary>
		/// True while some enabled policy has Password Monitoring on.
		/// </summary>
		public bool ShouldContinue(GarsaviaForAdSharedSettings sharedSettings)
			=> sharedSettings.EnabledMonitoringPolicies.Any(x => x.PasswordMonitoring.MonitoringEnabled);

		/// <summary>
		/// The alerts queued for new compromises are pushed once the pass is done.
		/// </summary>
		public void CheckAll(IManualResetEvent cancelEvent, UserCredentialCheckerStateData volatileState)
		{
			var settings = settingsProvider.Load().SharedSettings;
			if (!ShouldContinue(settings))
			{
				return;
			}

			var users = new List<ActiveDirectoryUser>();
			ldapObjectSkipper.Begin(AdAccessSource.MonitoringSync);
			userEnumerator.EnumerateUsers(settings, ldapObjectSkipper, CancellationToken.None, users.Add);
			ldapObjectSkipper.End();

			string domain = settingsProvider.CurrentDomainDnsName;
			int checkedCount = 0, found = 0;
			foreach (var user in users)
			{
				if (cancelEvent.WaitOne(Throttle))
				{
					break;
				}

				var policy = settings.EnabledMonitoringPolicies.First(x => x.DisplayName == user.EffectivePolicyName);
				if (!policy.PasswordMonitoring.MonitoringEnabled)
				{
					continue;
				}

				credentialStorage.PerformWithUserCredentialLock(user.NativeGuid, () =>
				{
					var credentials = credentialStorage.Load(user.NativeGuid);
					DateTime now = dateTimeProvider.UtcNow;
					if (credentials == null || now - credentials.LastCheck < CheckInterval)
					{
						return;
					}

					checkedCount++;
					if (apiClient.IsPasswordCompromised(domain, PasswordCheckUsageType.ContinuousMonitoring, null, credentials.NtHash)
						&& !compromiseChecker.IsAccountCompromised(user.NativeGuid))
					{
						found++;
						remediationProvider.HandleCompromise(user.NativeGuid, user.SamAccountName, user.Email, CompromiseDetectionMethod.PasswordMonitoring,
							new[] { PasswordCheckMatchType.Compromised }, new Dictionary<PasswordRejectionReason, MatchAttributesBase> { { PasswordRejectionReason.Compromised, null } }, policy.Id);
					}
					credentials.LastCheck = now;
					credentialStorage.Save(credentials, true);
				});
			}

			loggerService.Info(LogEventCategory.Algorithm, LogEventFunctionalArea.PasswordMonitoring,
				$"Password Monitoring checked {checkedCount} cached user(s); {found} newly compromised.");
			if (found > 0)
			{
				alertQueue.PushCompromiseAndRemediationAlertsToDacQueue(CancellationToken.None);
			}
		}
	}
}
