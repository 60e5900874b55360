/*
 * Declares a checker contract with a settable Throttle interval, a ShouldContinue test against
 * shared settings, and CheckAll taking a cancel event and state.
 */
using System;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using ObveRio.Models;

namespace ObveRio.Abstract {
  public interface IUserCredentialChecker {
    TimeSpan Throttle { get; set; }

    bool ShouldContinue(GarsaviaForAdSharedSettings sharedSettings);

    void CheckAll(IManualResetEvent     cancelEvent,
                  UserCredentialCheckerStateData volatileState);
  }
}
