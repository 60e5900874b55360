/*
 * Gathers domain controller telemetry and sends it through the API client, but only once the
 * shared settings say initial setup is complete. Report loads the settings, builds the payload in
 * GetTelemetryData and sends it. Any exception is caught and logged rather than thrown. The
 * payload combines the base class's system-info fields with this machine's persisted id, its DNS
 * host name, a description of the current delegate server read from Active Directory, and the "OS
 * Configuration" entry of the loaded system info.
 */
using System;
using System.Collections.Generic;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using ObveRio.Abstract;


namespace ObveRio.Concrete
{
  /// <summary>
  /// Logger, settings provider, DNS, WMI, process-runner factory and registry access all come from
  /// the base class; the three fields below are the only extra state, each set once in the
  /// constructor.
  /// </summary>
  public class DomainControllerTelemetryReporter : TelemetryReporterBase, IDomainControllerTelemetryReporter
  {
    private readonly IGarsaviaApiClient garsaviaApiClient;
    private readonly IMachinePersistentSettings machinePersistentSettings;
    private readonly IAdDataAccessProvider adDataAccessProvider;

    public DomainControllerTelemetryReporter(ILoggerService logger, IReadOnlySharedSettingsProvider settingsProvider, IGarsaviaApiClient garsaviaApiClient,
      IWmiQueryProvider wmiQueryProvider, IMachinePersistentSettings machinePersistentSettings, IDns dns, IAdDataAccessProvider adDataAccessProvider, 
      Func<GarsaviaSharedCode.Abstract.IExternalProcessRunner> processRunnerFactory, IRegistryOperations registryOperations) : base(logger, settingsProvider, dns, 
      wmiQueryProvider, processRunnerFactory, registryOperations)
    {
      this.garsaviaApiClient = garsaviaApiClient;
      this.machinePersistentSettings = machinePersistentSettings;
      this.adDataAccessProvider = adDataAccessProvider;
    }

    /// <summary>
    /// Runs the whole gather-and-send cycle. If the settings are null or setup is incomplete,
    /// nothing is sent and nothing is logged beyond the first debug line. A failure while loading,
    /// gathering or sending is logged as an error and never reaches the caller.
    /// </summary>
    public void Report()
    {
      try
      {
        logger.Debug(LogEventCategory.Telemetry, LogEventFunctionalArea.DataPersistence, $@"{GetType().Name}.Report - Load settings");

        GarsaviaForAdSharedSettings settings = settingsProvider.Load();

        if (settings?.InitialSetupComplete == true)
        {
          logger.Debug(LogEventCategory.Telemetry, LogEventFunctionalArea.DataPersistence, $@"{GetType().Name}.Report - Get telemetry data");
          DomainControllerTelemetryData telemetryData = GetTelemetryData(settings);

          logger.Debug(LogEventCategory.Telemetry, LogEventFunctionalArea.DataPersistence, $@"{GetType().Name}.Report - Send telemetry data");
          garsaviaApiClient.SendTelemetry(telemetryData);
        }
      }
      catch (Exception e)
      {
        logger.Error(LogEventCategory.Telemetry, LogEventFunctionalArea.DataPersistence, e, "Something happened when gathering or sending telemetry data.");
      }
    }

    private DomainControllerTelemetryData GetTelemetryData(GarsaviaForAdSharedSettings settings)
    {
      // Stays "UNKNOWN" when the delegate's server container is missing from Active Directory or
      // its payload reads back as null.
      string currentDelegateDesc = "UNKNOWN";

      AdContainerId serverContainerId = AdContainerId.GarsaviaServer(settings?.General.DelegateServerMachineId);

      if (adDataAccessProvider.ObjectExists(serverContainerId.DistinguishedName.ToString()))
      {
        logger.Debug(LogEventCategory.Telemetry, LogEventFunctionalArea.DataPersistence, $@"{GetType().Name}.GetTelemetryData - Read server container");
        GarsaviaAdServer delegateServer = adDataAccessProvider.ReadUrlPayload<GarsaviaAdServer>(serverContainerId.DistinguishedName.ToString());

        if (delegateServer != null)
        {
          // Example: a payload with ServerName "DC01" and MachineId 42 gives "DC01 [42]".
          currentDelegateDesc = $@"{delegateServer.ServerName} [{delegateServer.MachineId}]";
        }
      }


      logger.Debug(LogEventCategory.Telemetry, LogEventFunctionalArea.DataPersistence, $@"{GetType().Name}.GetTelemetryData - Load system info");
      // A new process runner is taken from the factory for each load.
      Dictionary<string, IReadOnlyList<string>> sysInfo = Utilities.LoadSystemInfo(processRunnerFactory(), logger);

      logger.Debug(LogEventCategory.Telemetry, LogEventFunctionalArea.DataPersistence, $@"{GetType().Name}.GetTelemetryData - Create telemetry data");
      DomainControllerTelemetryData result = CreateTelemetryData<DomainControllerTelemetryData>(sysInfo);

      result.ServerId = machinePersistentSettings.MachineId;

      logger.Debug(LogEventCategory.Telemetry, LogEventFunctionalArea.DataPersistence, $@"{GetType().Name}.GetTelemetryData - Get DNS host name");
      result.ServerName = dns.GetLocalHostName();

      result.CurrentDelegate = currentDelegateDesc;
      // Reads the "OS Configuration" key from the same system-info dictionary given to
      // CreateTelemetryData, so both parts of the payload come from one snapshot.
      result.OsConfiguration = GetSysInfoValue(sysInfo, "OS Configuration");

      return result;
    }
  }
}
