/*
 * Records a heartbeat by writing the current UTC time into this machine's server record in Active
 * Directory. Pulse finds the server container by the persisted machine id; if the container does
 * not exist, it logs a warning and stops. Otherwise it reads the payload, sets LastHeartbeatUtc
 * and writes the whole payload back. Any exception is logged as a warning instead of being thrown.
 */
#nullable enable

using System;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using ObveRio.Abstract;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.Ldap;

namespace ObveRio.Concrete
{
  public class ServiceHeartbeatProvider : IServiceHeartbeatProvider
  {
    private readonly IAdDataAccessProvider adDataAccessProvider;
    private readonly IMachinePersistentSettings persistentSettings;
    private readonly IDateTimeProvider dateTimeProvider;
    private readonly ILoggerService loggerService;

    public ServiceHeartbeatProvider(IAdDataAccessProvider adDataAccessProvider, IMachinePersistentSettings persistentSettings, IDateTimeProvider dateTimeProvider,
      ILoggerService loggerService)
    {
      this.adDataAccessProvider = adDataAccessProvider;
      this.persistentSettings = persistentSettings;
      this.dateTimeProvider = dateTimeProvider;
      this.loggerService = loggerService;
    }

    public void Pulse()
    {
      try
      {
        AdContainerId serverContainerId = AdContainerId.GarsaviaServer(persistentSettings.MachineId);

        if (!adDataAccessProvider.ObjectExists(serverContainerId.DistinguishedName.ToString()))
        {
          loggerService.Warn(LogEventCategory.Configuration, LogEventFunctionalArea.ServiceHealth, $@"Attempting to pulse service heartbeat, but the container {serverContainerId.DistinguishedName} does not exist. This should have been created on service startup.");
          return;
        }

        GarsaviaAdServer server = adDataAccessProvider.ReadUrlPayload<GarsaviaAdServer>(serverContainerId.DistinguishedName.ToString());
        // Only LastHeartbeatUtc changes; every other field is written back as it was read.
        server.LastHeartbeatUtc = dateTimeProvider.UtcNow;
        adDataAccessProvider.WriteUrlPayload(serverContainerId.DistinguishedName.ToString(), server);
      }
      catch (Exception e)
      {
        // Only the exception message goes into the warning; the exception object itself is not
        // passed to the logger.
        loggerService.Warn(LogEventCategory.Configuration, LogEventFunctionalArea.ServiceHealth, $@"Unable to pulse service heartbeat: {e.Message}");
      }
    }
  }
}
