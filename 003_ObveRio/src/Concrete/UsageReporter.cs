namespace ObveRio.Concrete
{
  using GarsaviaSharedCode.Abstract;
  using GarsaviaSharedCode.Abstract.ActiveDirectory;
  using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
  using GarsaviaSharedCode.Models;
  using GarsaviaSharedCode.Models.ActiveDirectory;
  using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
  using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
  using GarsaviaSharedCode.Models.EntitySearch.Enumeration;
  using ObveRio.Abstract;
  using System.Threading;

  /// <summary>
  /// Keeps the domain's user counts in the current delegate's record in the directory, where the
  /// console reads them. Only the delegate server writes them.
  /// </summary>
  public class UsageReporter : IUsageReporter
  {
    private readonly IAdDataAccessProvider adDataAccessProvider;
    private readonly IMachinePersistentSettings machinePersistentSettings;
    private readonly ILoggerService logger;

    public UsageReporter(IAdDataAccessProvider adDataAccessProvider, IMachinePersistentSettings machinePersistentSettings, ILoggerService logger)
    {
      this.adDataAccessProvider = adDataAccessProvider;
      this.machinePersistentSettings = machinePersistentSettings;
      this.logger = logger;
    }

    public void ReportUserCountsIfDelegate(GarsaviaForAdSharedSettings sharedSettings, EnumeratedUserCounts userCounts, CancellationToken cancelToken)
    {
      if (cancelToken.IsCancellationRequested || !sharedSettings.IsMachineTheCurrentDelegate(this.machinePersistentSettings.MachineId))
        return;

      this.adDataAccessProvider.WriteUrlPayload(AdContainerId.GarsaviaCurrentDelegate().DistinguishedName.ToString(), new GarsaviaAdCurrentDelegate { UserCounts = userCounts });
      this.logger.Info(LogEventCategory.ForActiveDirectoryService, LogEventFunctionalArea.Licensing,
        $"Reported user counts: {userCounts.PolicyUserCount} policy user(s), {userCounts.LicensedUserCount} licensed.");
    }
  }
}
