using System.Collections.Generic;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.PolicyEnforcement;

namespace GarsaviaSharedCode.Abstract.PolicyEnforcement
{
	/// <summary>
	/// Takes action on a user's account and records it.
	/// </summary>
	public interface IRemediationProvider
	{
		/// <summary>
		/// Records a compromise whose account is disabled at once. False when the record was not written.
		/// </summary>
		bool CreateCompromiseTrackingRecordImmediateDisableAccount(string accountName, string accountEmail, bool notifyAffectedUser, CompromiseAlertType compromiseType, string policyId, string policyName, IReadOnlyDictionary<PasswordRejectionReason, MatchAttributesBase> rejectionReasons);

		/// <summary>
		/// Records a compromise whose password must be changed at once. False when the record was not written.
		/// </summary>
		bool CreateCompromiseTrackingRecordImmediateForcePasswordChange(string accountName, string accountEmail, bool notifyAffectedUser, CompromiseAlertType compromiseType, string policyId, string policyName, IReadOnlyDictionary<PasswordRejectionReason, MatchAttributesBase> rejectionReasons);

		/// <summary>
		/// Records a compromise with the policy's action, which is taken at once or after delayHours by the
		/// caller. False when the record was not written.
		/// </summary>
		bool CreateCompromiseTrackingRecord(string accountName, string accountEmail, bool notifyAffectedUser, CompromiseAlertType compromiseType, string policyId, string policyName, IReadOnlyDictionary<PasswordRejectionReason, MatchAttributesBase> rejectionReasons, RemediationActionType action, int delayHours);

		/// <summary>
		/// Writes a changed record back under its account.
		/// </summary>
		void UpdateCompromiseTrackingRecord(CompromiseTrackingItem item);

		void DisableUserAccount(string accountName);

		/// <summary>
		/// Makes the user change the password at next logon.
		/// </summary>
		void ForcePasswordChangeOnUserAccount(string accountName);
	}
}
