using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.PolicyEnforcement;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.Ldap;
using GarsaviaSharedCode.Models.Ldap.Filters;
using GarsaviaSharedCode.Models.PolicyEnforcement;

namespace GarsaviaSharedCode.Concrete.PolicyEnforcement
{
	/// <summary>
	/// Acts on user accounts in the directory: the must-change flag (pwdLastSet 0), the disabled bit of
	/// userAccountControl, and the compromise record kept in the user's Compromised Users container.
	/// Accounts are found by sAMAccountName or userPrincipalName.
	/// </summary>
	public class RemediationProvider : IRemediationProvider
	{
		/// <summary>
		/// The disable bit of userAccountControl. It is OR-ed in, so the other flags stay set.
		/// </summary>
		private const int AccountDisabled = 0x2;

		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly IDateTimeProvider dateTimeProvider;
		private readonly ILoggerService loggerService;

		public RemediationProvider(IAdDataAccessProvider adDataAccessProvider, IDateTimeProvider dateTimeProvider, ILoggerService loggerService)
		{
			this.adDataAccessProvider = adDataAccessProvider;
			this.dateTimeProvider = dateTimeProvider;
			this.loggerService = loggerService;
		}

		/// <summary>
		/// The immediate variants record the action with a delay of 0 hours.
		/// </summary>
		public bool CreateCompromiseTrackingRecordImmediateDisableAccount(string accountName, string accountEmail, bool notifyAffectedUser, CompromiseAlertType compromiseType, string policyId, string policyName, IReadOnlyDictionary<PasswordRejectionReason, MatchAttributesBase> rejectionReasons)
			=> CreateCompromiseTrackingRecord(accountName, accountEmail, notifyAffectedUser, compromiseType, policyId, policyName, rejectionReasons, RemediationActionType.DisableAccount, 0);

		public bool CreateCompromiseTrackingRecordImmediateForcePasswordChange(string accountName, string accountEmail, bool notifyAffectedUser, CompromiseAlertType compromiseType, string policyId, string policyName, IReadOnlyDictionary<PasswordRejectionReason, MatchAttributesBase> rejectionReasons)
			=> CreateCompromiseTrackingRecord(accountName, accountEmail, notifyAffectedUser, compromiseType, policyId, policyName, rejectionReasons, RemediationActionType.ForcePasswordChange, 0);

		/// <summary>
		/// Looks the account up again by name. Unlike CreateCompromiseTrackingRecord, nothing is
		/// caught here, so an unknown account throws InvalidOperationException to the caller.
		/// </summary>
		public void UpdateCompromiseTrackingRecord(CompromiseTrackingItem item)
			=> adDataAccessProvider.WriteUrlPayload(AdContainerId.GarsaviaCompromisedUser(FindAccount(item.AccountName).Attributes["objectGUID"].Value.AsNativeGuid()).DistinguishedName.ToString(), item);

		public void DisableUserAccount(string accountName)
		{
			var account = FindAccount(accountName);
			// A missing or unparsable value leaves accountControl at 0.
			int.TryParse(account.Attributes["userAccountControl"]?.Value as string, out int accountControl);
			// Example: 512 | 2 = 514. A value that already has the bit stays the same.
			adDataAccessProvider.WriteAttribute(account.DistinguishedName, "userAccountControl", (accountControl | AccountDisabled).ToString());
			loggerService.Info(LogEventCategory.AdAccess, LogEventFunctionalArea.ActiveDirectoryAccess, $"Disabled the account {accountName}.");
		}

		public void ForcePasswordChangeOnUserAccount(string accountName)
		{
			// Throws when the account is not found, and then nothing is logged.
			adDataAccessProvider.WriteAttribute(FindAccount(accountName).DistinguishedName, "pwdLastSet", "0");
			loggerService.Info(LogEventCategory.AdAccess, LogEventFunctionalArea.ActiveDirectoryAccess, $"Set the account {accountName} to change its password at next logon.");
		}

		/// <summary>
		/// The record holds the policy's action as the first (automatic) history item. False when the
		/// account is not found or the write fails.
		/// </summary>
		public bool CreateCompromiseTrackingRecord(string accountName, string accountEmail, bool notifyAffectedUser, CompromiseAlertType compromiseType, string policyId, string policyName,
			IReadOnlyDictionary<PasswordRejectionReason, MatchAttributesBase> rejectionReasons, RemediationActionType action, int delayHours)
		{
			try
			{
				// FindAccount throws for an unknown account. The catch below turns that into
				// false.
				string nativeGuid = FindAccount(accountName).Attributes["objectGUID"].Value.AsNativeGuid();
				// A null rejectionReasons gives PasswordRejectionType.None.
				var item = new CompromiseTrackingItem
				{
					CompromiseType = compromiseType,
					PasswordRejectionType = rejectionReasons?.GetCompromisedOrOutOfPolicyType() ?? PasswordRejectionType.None,
					AccountName = accountName,
					AccountEmail = accountEmail,
					CompromiseDetectedAt = dateTimeProvider.UtcNow,
					EffectivePolicyId = policyId,
					EffectivePolicyName = policyName,
					ActionTaken = action,
					DelayHours = delayHours,
					NotifyAffectedUser = notifyAffectedUser,
				};
				// The first history item repeats the action, delay and notify flag that the record
				// starts with.
				item.ActionHistory.Add(new CompromiseActionHistoryItem { ActionTaken = action, DelayHours = delayHours, NotifyAffectedUser = notifyAffectedUser });
				// The record goes under the container derived from the account's objectGUID, not
				// from its name.
				adDataAccessProvider.WriteUrlPayload(AdContainerId.GarsaviaCompromisedUser(nativeGuid).DistinguishedName.ToString(), item);
				return true;
			}
			catch (Exception ex)
			{
				// Any failure, from the lookup or from the write, is logged and reported as false.
				// Nothing is rethrown.
				loggerService.Error(LogEventCategory.AdAccess, LogEventFunctionalArea.ActiveDirectoryAccess, ex, $"Could not record the compromise of {accountName}: {ex.Message}");
				return false;
			}
		}

		/// <summary>
		/// Matches users by sAMAccountName or userPrincipalName. The first record returned wins,
		/// and no match throws InvalidOperationException.
		/// </summary>
		private LdapDirectoryObject FindAccount(string accountName)
		{
			// The person/user terms are ANDed with the OR of the two name criteria.
			string filter = "(&(objectCategory=person)(objectClass=user)" + new LdapFilterBuilder().UsingOperator(LdapFilterExpressionOperator.Or)
				.AddCriterion("sAMAccountName", LdapFilterCriterionOperator.Equal, accountName)
				.AddCriterion("userPrincipalName", LdapFilterCriterionOperator.Equal, accountName).Build() + ")";
			LdapDirectoryObject found = null;
			adDataAccessProvider.PagedSearch(adDataAccessProvider.GetDomainNamingContexts().DefaultNamingContext, SearchScope.Subtree, filter,
				new[] { "objectGUID", "userAccountControl" }, record => found = found ?? record, CancellationToken.None);
			return found ?? throw new InvalidOperationException($"No account named {accountName}.");
		}
	}
}
