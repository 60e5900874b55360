/*
 * Declares three operations: a compromise check by account GUID, a recheck of a tracking item
 * under given settings that also passes out its check result, and clearing a user's alert.
 */
namespace ObveRio.Abstract
{
  using GarsaviaSharedCode.Abstract.ActiveDirectory;
  using GarsaviaSharedCode.Models;
  using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
  using GarsaviaSharedCode.Models.DataStorage.Settings;

  public interface IDelayedRemediationCompromiseChecker
  {
    bool IsAccountCompromised(string accountGuid);
    bool RecheckAccountForCompromise(GarsaviaForAdCompositeSettings settings, CompromiseTrackingItem item, IAdAccessIssueStatusReporter ldapObjectSkipper, out CheckPasswordOperationResult checkResult);
    void ClearAlertForUser(string accountGuid);
  }
}
