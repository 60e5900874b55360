using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Models.PolicyEnforcement;
using ObveRio.Abstract;

namespace ObveRio.Concrete
{
	/// <summary>
	/// Tells whether an account has a tracking record, and looks its cached NT hash up again before a
	/// delayed action. The service holds hashes only, so the recheck is the compromised-list lookup.
	/// </summary>
	public class DelayedRemediationCompromiseChecker : IDelayedRemediationCompromiseChecker
	{
		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly IAdTemporaryStorageProvider temporaryStorageProvider;
		private readonly ISecureUserCredentialStorage credentialStorage;
		private readonly IGarsaviaApiClient apiClient;
		private readonly ICompositeSettingsProvider settingsProvider;
		private readonly IGarsaviaAlertQueue alertQueue;

		public DelayedRemediationCompromiseChecker(IAdDataAccessProvider adDataAccessProvider, IAdTemporaryStorageProvider temporaryStorageProvider,
			ISecureUserCredentialStorage credentialStorage, IGarsaviaApiClient apiClient, ICompositeSettingsProvider settingsProvider, IGarsaviaAlertQueue alertQueue)
		{
			this.adDataAccessProvider = adDataAccessProvider;
			this.temporaryStorageProvider = temporaryStorageProvider;
			this.credentialStorage = credentialStorage;
			this.apiClient = apiClient;
			this.settingsProvider = settingsProvider;
			this.alertQueue = alertQueue;
		}

		public bool IsAccountCompromised(string accountGuid)
			=> adDataAccessProvider.ObjectExists(AdContainerId.GarsaviaCompromisedUser(accountGuid).DistinguishedName.ToString());

		/// <summary>
		/// A user whose credentials are no longer cached is not checked (DidNotCheck) and not counted as
		/// compromised.
		/// </summary>
		public bool RecheckAccountForCompromise(GarsaviaForAdCompositeSettings settings, CompromiseTrackingItem item, IAdAccessIssueStatusReporter ldapObjectSkipper,
			out CheckPasswordOperationResult checkResult)
		{
			var credentials = credentialStorage.LoadByName(item.AccountName);
			if (credentials == null)
			{
				checkResult = new CheckPasswordOperationResult { DidNotCheck = true };
				return false;
			}

			bool compromised = apiClient.IsPasswordCompromised(settingsProvider.CurrentDomainDnsName, PasswordCheckUsageType.ContinuousMonitoring, null, credentials.NtHash);
			checkResult = new CheckPasswordOperationResult
			{
				PasswordIntegrity = compromised ? PasswordIntegrityStatus.Error : PasswordIntegrityStatus.Valid,
				MatchResults = compromised ? new[] { PasswordCheckMatchType.Compromised } : new PasswordCheckMatchType[0]
			};
			return compromised;
		}

		/// <summary>
		/// Releases the tracking record and queues its resolved alert.
		/// </summary>
		public void ClearAlertForUser(string accountGuid)
		{
			string dn = AdContainerId.GarsaviaCompromisedUser(accountGuid).DistinguishedName.ToString();
			var item = adDataAccessProvider.ReadUrlPayload<CompromiseTrackingItem>(dn);
			if (item == null)
			{
				return;
			}

			temporaryStorageProvider.ReleaseSpecifiedContainer(dn);
			alertQueue.EnqueueCompromiseResolvedAlert(CompromiseRemediationProvider.AlertTypeOf(item),
				new AlertSubjectCompromisedUserData { Username = item.AccountName });
		}
	}
}
