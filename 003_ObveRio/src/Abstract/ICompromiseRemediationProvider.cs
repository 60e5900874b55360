/*
 * Declares three remediation entry points: one built from raw compromise details keyed by a user's
 * native GUID, one from an existing tracking item, and one from a tracking item plus the manual
 * requester and an action id.
 */
namespace ObveRio.Abstract
{
  using GarsaviaSharedCode.Models;
  using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
  using GarsaviaSharedCode.Models.GarsaviaApi;
  using GarsaviaSharedCode.Models.PolicyEnforcement;
  using System.Collections.Generic;

  public interface ICompromiseRemediationProvider
  {
    void HandleCompromise(string userNativeGuid, string compromisedAccountName, string compromisedAccountEmail, CompromiseDetectionMethod detectionMethod, PasswordCheckMatchType[] matchTypes, IReadOnlyDictionary<PasswordRejectionReason, MatchAttributesBase> rejectionReasons, string policyId);
    void HandleCompromiseDelayed(CompromiseTrackingItem compromiseTrackingItem);
    void HandleCompromiseWithManualRemediation(CompromiseTrackingItem compromiseTrackingItem, string manuallyRequestedBy, string manualActionId);
  }
}
