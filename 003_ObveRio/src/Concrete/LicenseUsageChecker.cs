/*
 * Decides whether the policy user count last recorded for the current delegate fits within the
 * available licenses, and reports sufficient or insufficient licenses to the service health
 * reporter. It acts only on the delegate machine, and only once setup, the initial scan and the
 * initial daily license scan are all complete. When a prerequisite is missing, or when no count is
 * found, it returns without reporting, so the health status from the last report stays in place.
 * Errors are logged as warnings and never thrown.
 */
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Models;
using System;

namespace ObveRio.Concrete
{
  public class LicenseUsageChecker : ObveRio.Abstract.ILicenseUsageChecker
  {
    private readonly ILoggerService loggerService;
    private readonly IReadOnlySharedSettingsProvider sharedSettingsProvider;
    private readonly IMachinePersistentSettings machinePersistentSettings;
    private readonly IServiceHealthStatusReporter serviceHealthStatusReporter;
    private readonly IGarsaviaLicenseManager licenseManager;
    /// <summary>
    /// Prefix built from the runtime type name, for this class "LicenseUsageChecker.Check".
    /// </summary>
    private readonly string LoggingPrefix;

    public LicenseUsageChecker(ILoggerService loggerService, IReadOnlySharedSettingsProvider sharedSettingsProvider,
      IMachinePersistentSettings machinePersistentSettings, IServiceHealthStatusReporter serviceHealthStatusReporter,
      IGarsaviaLicenseManager licenseManager)
    {
      this.loggerService = loggerService;
      this.sharedSettingsProvider = sharedSettingsProvider;
      this.machinePersistentSettings = machinePersistentSettings;
      this.serviceHealthStatusReporter = serviceHealthStatusReporter;
      this.licenseManager = licenseManager;
      this.LoggingPrefix = GetType().Name + ".Check";
    }

    public void Check()
    {
      loggerService.Debug(LogEventCategory.Algorithm, LogEventFunctionalArea.Licensing, $"[{LoggingPrefix}] Validate prerequisites.");
      try
      {
        var sharedSettings = sharedSettingsProvider.Load();

        bool isDelegate = sharedSettings?.IsMachineTheCurrentDelegate(machinePersistentSettings.MachineId) == true;
        bool initialSetupComplete = sharedSettings?.InitialSetupComplete == true;
        bool initialScanComplete = sharedSettings?.InitialScanComplete == true;
        // This flag is set by LicenseStatusSynchronizer after its first successful pass, so no
        // check runs before that pass.
        bool initialLicenseScanComplete = sharedSettings?.InitialDailyLicenseScanComplete == true;

        if (!isDelegate || !initialSetupComplete || !initialScanComplete || !initialLicenseScanComplete)
        {
          loggerService.Debug(LogEventCategory.Algorithm, LogEventFunctionalArea.Licensing,
            $"[{LoggingPrefix}] Prerequisites not complete. isDelegate: {isDelegate}, initialSetupComplete: {initialSetupComplete}, initialScanComplete: {initialScanComplete}, initialDailyLicenseScanComplete: {initialLicenseScanComplete}");
          return;
        }

        var currentUsageData = sharedSettingsProvider.LoadCurrentDelegateData();
        // Missing data, missing counts and a count of zero are all treated as "no information", so
        // a count of zero never triggers a sufficient-licenses report.
        if ((currentUsageData?.UserCounts?.PolicyUserCount ?? 0) == 0)
        {
          loggerService.Info(LogEventCategory.Algorithm, LogEventFunctionalArea.Licensing, $"[{LoggingPrefix}] No information found for last continuous monitoring cycle.");
          return;
        }

        // currentUsageData cannot be null here, because the guard above returns unless the count
        // is non-zero.
        if (licenseManager.ExceedsAvailableLicenseCount(currentUsageData.UserCounts.PolicyUserCount))
        {
          loggerService.Debug(LogEventCategory.Algorithm, LogEventFunctionalArea.Licensing, $"[{LoggingPrefix}] Insufficient licenses to cover the current policy users. Some users will not be protected.");
          serviceHealthStatusReporter.ReportInsufficientLicenses();
        }
        else
        {
          loggerService.Debug(LogEventCategory.Algorithm, LogEventFunctionalArea.Licensing, $"[{LoggingPrefix}] Usage is within subscription license allotment.");
          serviceHealthStatusReporter.ReportSufficientLicenses();
        }
      }
      catch (Exception ex)
      {
        // Interpolating ex writes its full ToString text, stack trace included, into the warning.
        loggerService.Warn(LogEventCategory.Algorithm, LogEventFunctionalArea.Licensing,
          $"[{LoggingPrefix}] Error checking license usage. {ex}");
      }
      finally
      {
        // Logged on every path, including the early returns.
        loggerService.Debug(LogEventCategory.Algorithm, LogEventFunctionalArea.Licensing, $"[{LoggingPrefix}] Finished.");
      }
    }
  }
}
