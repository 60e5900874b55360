using System.Collections.Generic;
using System.Linq;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.PolicyEnforcement;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Models.PolicyEnforcement;
using ObveRio.Abstract;

namespace ObveRio.Concrete
{
	/// <summary>
	/// Records a compromise, takes the policy's action on the account and queues the admin alert. The
	/// caller pushes the queued alerts once its pass is done.
	/// </summary>
	public class CompromiseRemediationProvider : ICompromiseRemediationProvider
	{
		private readonly IRemediationProvider remediationProvider;
		private readonly IGarsaviaAlertQueue alertQueue;
		private readonly ICompositeSettingsProvider settingsProvider;
		private readonly ILoggerService loggerService;

		public CompromiseRemediationProvider(IRemediationProvider remediationProvider, IGarsaviaAlertQueue alertQueue,
			ICompositeSettingsProvider settingsProvider, ILoggerService loggerService)
		{
			this.remediationProvider = remediationProvider;
			this.alertQueue = alertQueue;
			this.settingsProvider = settingsProvider;
			this.loggerService = loggerService;
		}

		/// <summary>
		/// The record takes the policy's Password Monitoring action; a delayed one waits RemediationDelay
		/// hours for HandleCompromiseDelayed. Records of this check are of the UncommonPassword type, the
		/// one the Dashboard counts.
		/// </summary>
		public void HandleCompromise(string userNativeGuid, string compromisedAccountName, string compromisedAccountEmail, CompromiseDetectionMethod detectionMethod,
			PasswordCheckMatchType[] matchTypes, IReadOnlyDictionary<PasswordRejectionReason, MatchAttributesBase> rejectionReasons, string policyId)
		{
			var policy = settingsProvider.Load().SharedSettings.EnabledMonitoringPolicies.First(x => x.Id == policyId);
			var action = policy.PasswordMonitoring.RemediationAction;
			bool delayed = action == RemediationActionType.DelayedDisableAccount || action == RemediationActionType.DelayedForcePasswordChange;
			loggerService.Info(LogEventCategory.Algorithm, LogEventFunctionalArea.PasswordMonitoring,
				$"{detectionMethod} found the password of {compromisedAccountName} ({userNativeGuid}) compromised ({string.Join(", ", matchTypes)}); the policy '{policy.DisplayName}' takes the action {action}.");
			if (!remediationProvider.CreateCompromiseTrackingRecord(compromisedAccountName, compromisedAccountEmail, policy.PasswordMonitoring.NotifyAccountUser,
				CompromiseAlertType.UncommonPassword, policy.Id, policy.DisplayName, rejectionReasons, action, delayed ? policy.PasswordMonitoring.RemediationDelay : 0))
			{
				return;
			}

			Apply(action, compromisedAccountName);
			alertQueue.EnqueueCompromiseAlert(CompromiseAlertType.Password, new AlertSubjectCompromisedUserData { Username = compromisedAccountName });
		}

		/// <summary>
		/// Takes the delayed action now; the record's action becomes the one taken.
		/// </summary>
		public void HandleCompromiseDelayed(CompromiseTrackingItem compromiseTrackingItem)
		{
			compromiseTrackingItem.ActionTaken = compromiseTrackingItem.ActionTaken == RemediationActionType.DelayedDisableAccount
				? RemediationActionType.DisableAccount
				: RemediationActionType.ForcePasswordChange;
			Apply(compromiseTrackingItem.ActionTaken, compromiseTrackingItem.AccountName);
			remediationProvider.UpdateCompromiseTrackingRecord(compromiseTrackingItem);
			alertQueue.EnqueueDelayedActionTakenAlert(AlertTypeOf(compromiseTrackingItem), new AlertSubjectCompromisedUserData { Username = compromiseTrackingItem.AccountName });
		}

		/// <summary>
		/// The caller has added the request to the item's ActionHistory under manualActionId; its action is
		/// taken and the item written back.
		/// </summary>
		public void HandleCompromiseWithManualRemediation(CompromiseTrackingItem compromiseTrackingItem, string manuallyRequestedBy, string manualActionId)
		{
			var action = compromiseTrackingItem.ActionHistory.First(x => x.Id == manualActionId).ActionTaken;
			loggerService.Info(LogEventCategory.Background, LogEventFunctionalArea.PasswordMonitoring,
				$"{manuallyRequestedBy} asked for {action} on {compromiseTrackingItem.AccountName} (request {manualActionId}).");
			Apply(action, compromiseTrackingItem.AccountName);
			remediationProvider.UpdateCompromiseTrackingRecord(compromiseTrackingItem);
			alertQueue.EnqueueCompromiseManualActionTakenAlert(AlertTypeOf(compromiseTrackingItem), new AlertSubjectCompromisedUserData { Username = compromiseTrackingItem.AccountName });
		}

		/// <summary>
		/// Only disabling and the must-change flag touch the account; a delayed action waits and a
		/// notification goes with the alert.
		/// </summary>
		private void Apply(RemediationActionType action, string accountName)
		{
			switch (action)
			{
				case RemediationActionType.DisableAccount:
					remediationProvider.DisableUserAccount(accountName);
					break;
				case RemediationActionType.ForcePasswordChange:
				case RemediationActionType.RequireAccountPasswordChangeOnNextLogin:
					remediationProvider.ForcePasswordChangeOnUserAccount(accountName);
					break;
			}
		}

		/// <summary>
		/// The alert kind of a tracking record: a user name in an exposed dataset, else the password.
		/// </summary>
		internal static CompromiseAlertType AlertTypeOf(CompromiseTrackingItem item)
			=> item.CompromiseType == CompromiseAlertType.ExposedDataset ? CompromiseAlertType.Username : CompromiseAlertType.Password;
	}
}
