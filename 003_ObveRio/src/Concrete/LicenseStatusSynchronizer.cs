/*
 * Runs one pass that resolves which domain users fall under policy, records each user's protection
 * status in Active Directory, reports and logs the user counts, and then triggers the license
 * usage check. The isScanning flag, guarded by syncObj, lets only one pass run at a time:
 * BeginSync sets it, and EndSync clears it in a finally block. The pass does real work only on the
 * current delegate machine, and only after initial setup and the initial scan are complete. The
 * provider is handed PolicyUserFound and PolicyUserProtectedStatusUpdated as callbacks, and both
 * write through UpdateMonitoredUserRecord. Sync returns the results only when a pass finishes
 * without cancellation, and returns null in every other case.
 */
using System;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.EntitySearch;
using GarsaviaSharedCode.Models.Logging.Automation;

namespace ObveRio.Concrete
{
  public class LicenseStatusSynchronizer : ObveRio.Abstract.ILicenseStatusSynchronizer
  {
    /// <summary>
    /// Lock object that makes the test-and-set of isScanning in BeginSync and the reset in EndSync
    /// atomic across threads.
    /// </summary>
    private readonly object syncObj = new object();
    /// <summary>
    /// True while a pass holds the flag, so an overlapping call to Sync returns null at once
    /// instead of running a second scan.
    /// </summary>
    private bool isScanning = false;
    private readonly ILoggerService loggerService;
    private readonly ICompositeSettingsProvider compositeSettingsProvider;
    private readonly IMachinePersistentSettings machinePersistentSettings;
    /// <summary>
    /// Collects the AD objects that could not be read during a pass, between its Begin and End
    /// calls.
    /// </summary>
    private readonly IAdAccessIssueStatusReporter ldapObjectSkipper;
    private readonly IDailyLicenseUsersProvider dailyLicenseUsersProvider;
    private readonly ObveRio.Abstract.ILicenseUsageChecker licenseUsageChecker;
    /// <summary>
    /// Built once from the factory and reused on every pass, so GetElapsedText reports the duration
    /// of the latest ExecuteTimed call.
    /// </summary>
    private readonly IStopwatch scannerStopwatch;
    private readonly ObveRio.Abstract.IUsageReporter usageReporter;
    private readonly IAdDataAccessProvider adDataAccessProvider;
    private readonly IGarsaviaLicenseManager licenseManager;
    /// <summary>
    /// Log prefix built from the runtime type name, for this class
    /// "LicenseStatusSynchronizer.Sync".
    /// </summary>
    private readonly string featureName;

    public LicenseStatusSynchronizer(ILoggerService loggerService,
      ICompositeSettingsProvider compositeSettingsProvider,
      IMachinePersistentSettings machinePersistentSettings,
      IAdAccessIssueStatusReporter ldapObjectSkipper,
      IDailyLicenseUsersProvider dailyLicenseUsersProvider,
      Func<IStopwatch> stopwatchFactory,
      ObveRio.Abstract.ILicenseUsageChecker licenseUsageChecker,
      ObveRio.Abstract.IUsageReporter usageReporter,
      IAdDataAccessProvider adDataAccessProvider,
      IGarsaviaLicenseManager licenseManager
      )
    {
      this.loggerService = loggerService;
      this.compositeSettingsProvider = compositeSettingsProvider;
      this.machinePersistentSettings = machinePersistentSettings;
      this.ldapObjectSkipper = ldapObjectSkipper;
      this.dailyLicenseUsersProvider = dailyLicenseUsersProvider;
      this.licenseUsageChecker = licenseUsageChecker;
      this.usageReporter = usageReporter;
      this.adDataAccessProvider = adDataAccessProvider;
      this.licenseManager = licenseManager;
      this.scannerStopwatch = stopwatchFactory();
      this.featureName = GetType().Name + ".Sync";
    }

    public DailyLicenseUsersResolverResult Sync(CancellationToken cancelToken)
    {
      try
      {
        // BeginSync is called before the inner try, so a rejected call never reaches the finally
        // block and cannot clear a flag owned by a pass that is still running.
        if (!BeginSync())
        {
          return null;
        }

        try
        {
          this.loggerService.Info(LogEventCategory.AdDataAccess, LogEventFunctionalArea.Service, $"[{featureName}] Starting license scan.");

          // Runs on every call that wins the flag, before the delegate and setup checks, so even
          // non-delegate machines synchronize account status.
          licenseManager.SynchronizeAccountStatus();

          var allSettings = this.compositeSettingsProvider.Load();
          var sharedSettings = allSettings?.SharedSettings;

          // A missing settings object, or a null result anywhere in the chain, compares unequal to
          // true and so counts as "not met".
          bool isDelegate = sharedSettings?.IsMachineTheCurrentDelegate(machinePersistentSettings.MachineId) == true;
          bool initialSetupComplete = sharedSettings?.InitialSetupComplete == true;
          bool initialScanComplete = sharedSettings?.InitialScanComplete == true;

          // Returning here still passes through the finally block below, which clears the scanning
          // flag.
          if (!isDelegate || !initialSetupComplete || !initialScanComplete)
          {
            return null;
          }

          // Opens skip tracking under the MonitoringSync source before resolution starts, so
          // objects skipped during the pass are attributed to it.
          this.ldapObjectSkipper.Begin(AdAccessSource.MonitoringSync);

          DailyLicenseUsersResolverResult results = null;

          this.loggerService.AutomationInfo(AutomationEventKind.LicenseScanStarted);

          // The provider's return value is captured inside the timed lambda; the two methods
          // passed in are callbacks the provider can invoke for each policy user.
          this.scannerStopwatch.ExecuteTimed(
            () => results = this.dailyLicenseUsersProvider.ResolvePolicyUsers(sharedSettings, ldapObjectSkipper, cancelToken,
              PolicyUserFound, PolicyUserProtectedStatusUpdated));

          // A cancelled pass discards its results: no counts are reported, no settings are saved
          // and no license check runs.
          if (cancelToken.IsCancellationRequested)
          {
            return null;
          }

          if (results != null)
          {
            usageReporter.ReportUserCountsIfDelegate(sharedSettings, results.ExtractUserCounts(), cancelToken);

            if (allSettings != null)
            {
              // Only an explicit false is flipped to true, so a null flag is left alone and
              // settings are saved only on the first successful pass; LicenseUsageChecker.Check
              // does nothing until this flag is true.
              if (allSettings?.SharedSettings?.InitialDailyLicenseScanComplete == false)
              {
                allSettings.SharedSettings.InitialDailyLicenseScanComplete = true;
                compositeSettingsProvider.Save(allSettings);
              }
            }

            loggerService.Info(LogEventCategory.AdDataAccess, LogEventFunctionalArea.Service, $"[{featureName}] Licensed user Sync complete. Took {scannerStopwatch.GetElapsedText()}");

            // N0 adds group separators and no decimals, so 12345 is logged as "12,345" under an
            // English culture.
            loggerService.Info(LogEventCategory.AdDataAccess, LogEventFunctionalArea.Service, $"[{featureName}] Total domain user count: {results.TotalDomainUserCount:N0}");
            loggerService.Info(LogEventCategory.AdDataAccess, LogEventFunctionalArea.Service, $"[{featureName}] Policy user count: {results.PolicyUserCount:N0}");
            loggerService.Info(LogEventCategory.AdDataAccess, LogEventFunctionalArea.Service, $"[{featureName}] Protected user count: {results.ProtectedUserCount:N0}");
            loggerService.Info(LogEventCategory.AdDataAccess, LogEventFunctionalArea.Service, $"[{featureName}] Monitored user count: {results.MonitoredUserCount:N0}");
            loggerService.Info(LogEventCategory.AdDataAccess, LogEventFunctionalArea.Service, $"[{featureName}] Licensed user count: {results.LicensedUserCount:N0}");
            loggerService.Info(LogEventCategory.AdDataAccess, LogEventFunctionalArea.Service, $"[{featureName}] Unlicensed user count: {results.UnlicensedUserCount:N0}");
            loggerService.Info(LogEventCategory.AdDataAccess, LogEventFunctionalArea.Service, $"[{featureName}] Unprotected user count: {results.UnprotectedUserCount:N0}");
            loggerService.Info(LogEventCategory.AdDataAccess, LogEventFunctionalArea.Service, $"[{featureName}] Changed to Licensed user count: {results.ChangedToLicensedCount:N0}");
            loggerService.Info(LogEventCategory.AdDataAccess, LogEventFunctionalArea.Service, $"[{featureName}] Changed to Unlicensed user count: {results.ChangedToUnlicensedCount:N0}");

            loggerService.AutomationInfo(AutomationEventKind.LicensedScanComplete, new
            {
              TotalDomainUserCount = results.TotalDomainUserCount,
              PolicyUserCount = results.PolicyUserCount,
              ProtectedUserCount = results.ProtectedUserCount,
              MonitoredUserCount = results.MonitoredUserCount,
              LicensedUserCount = results.LicensedUserCount,
              UnlicensedUserCount = results.UnlicensedUserCount,
              UnprotectedUserCount = results.UnprotectedUserCount,
              ChangedToLicensedCount = results.ChangedToLicensedCount,
              ChangedToUnlicensedCount = results.ChangedToUnlicensedCount,
              UsersSharingPasswordsCount = results.UsersSharingPasswordsCount,
              UsersSharingPasswordsCount2 = results.UsersSharingPasswordsCount,
              UsersSharingPasswordsCount3 = results.UsersSharingPasswordsCount,
              UsersSharingPasswordsCount4 = results.UsersSharingPasswordsCount,
              TaskCancellationRequested = cancelToken.IsCancellationRequested
            });

            // A cancellation that arrives after reporting still skips the license check and
            // returns null, even though counts were already reported and logged.
            if (cancelToken.IsCancellationRequested)
            {
              return null;
            }

            // Reached only after a completed, uncancelled pass that returned results.
            licenseUsageChecker.Check();

            return results;
          }
          else
          {
            // With no results the method falls through to the final return null.
            loggerService.Info(LogEventCategory.AdDataAccess, LogEventFunctionalArea.Service, $"[{featureName}] No results were returned when resolving policy users status. Cannot continue with license check.");
          }

        }
        finally
        {
          // Runs on every exit once BeginSync has succeeded, including early returns and
          // exceptions; an exception thrown here is caught by the outer handler.
          this.ldapObjectSkipper.End();
          EndSync();
        }
      }
      catch (Exception ex)
      {
        // Failures are logged and reported as a LicenseScanFailed automation event, and Sync
        // returns null instead of throwing.
        this.loggerService.Error(LogEventCategory.AdDataAccess, LogEventFunctionalArea.Service, ex, $"[{featureName}] Unable to sync licensed users.");
        loggerService.AutomationInfo(AutomationEventKind.LicenseScanFailed, new { TaskCancellationRequested = cancelToken.IsCancellationRequested, Exception = ex });
      }

      return null;
    }

    /// <summary>
    /// Atomically claims the scanning flag: returns true and sets it when it is free, and false
    /// when another pass already holds it.
    /// </summary>
    private bool BeginSync()
    {
      lock (syncObj)
      {
        if (this.isScanning)
        {
          this.loggerService.Debug(LogEventCategory.Algorithm, LogEventFunctionalArea.General, $"[{featureName}] Already scanning for policy users. Exiting now.");
          return false;
        }
        else
        {
          isScanning = true;
          return true;
        }
      }
    }

    private void EndSync()
    {
      lock (syncObj)
      {
        isScanning = false;
      }
    }

    /// <summary>
    /// A null user yields a null guid, which UpdateMonitoredUserRecord ignores; a user with no
    /// monitoring data or no status is recorded as NaughtyList.
    /// </summary>
    private void PolicyUserFound(ActiveDirectoryUser user)
    {
      UpdateMonitoredUserRecord(user?.NativeGuid, user?.MonitoringData?.ProtectionStatus ?? UserProtectionStatusType.NaughtyList);
    }

    /// <summary>
    /// monitoringEnabledId is not used; only the guid and the new status are passed on.
    /// </summary>
    private void PolicyUserProtectedStatusUpdated(string nativeGuid, string monitoringEnabledId, UserProtectionStatusType protectionStatus)
    {
      UpdateMonitoredUserRecord(nativeGuid, protectionStatus);
    }

    /// <summary>
    /// Read-modify-write of the user's monitored-user payload at the distinguished name derived
    /// from the guid; when nothing can be read, a new record holding only NativeGuid is created.
    /// Errors are logged and swallowed so that one user's failure does not abort resolution.
    /// </summary>
    private void UpdateMonitoredUserRecord(string nativeGuid, UserProtectionStatusType protectionStatus)
    {
      if (string.IsNullOrWhiteSpace(nativeGuid))
      {
        return;
      }

      try
      {
        var id = AdContainerId.GarsaviaMonitoredUser(nativeGuid);
        string dn = id.DistinguishedName.ToString();
        var monitoredUserData = adDataAccessProvider.ReadUrlPayload<GarsaviaAdMonitoredUserData>(dn);
        if (monitoredUserData == null)
        {
          monitoredUserData = new GarsaviaAdMonitoredUserData
          {
            NativeGuid = nativeGuid
          };
        }
        monitoredUserData.ProtectionStatus = protectionStatus;
        adDataAccessProvider.WriteUrlPayload(dn, monitoredUserData);
      }
      catch (Exception ex)
      {
        loggerService.Error(LogEventCategory.AdAccess, LogEventFunctionalArea.AdQuery, ex, $"Unable to update monitored user record for ({nativeGuid}): {ex.Message}");
      }

      // Runs after every non-blank guid, including failed writes, and pauses the calling thread
      // for about a millisecond between successive AD writes.
      Thread.Sleep(1);
    }
  }
}
