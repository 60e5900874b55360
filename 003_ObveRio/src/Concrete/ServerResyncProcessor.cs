/*
 * Collects servers that have flagged themselves as needing a resync and have no full data-set
 * records in Active Directory, then passes them all to the full-sync processor in one call. The
 * work runs only when the shared settings carry an API key and this machine is the current
 * delegate; on any other machine the method returns without reading server records. Each server is
 * visited after a wait that also watches the cancellation token. Any exception is caught and
 * logged as an error, so the caller never sees it.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.CredentialManagement.Sync;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using ObveRio.Abstract;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.Ldap;

namespace ObveRio.Concrete
{
  public class ServerResyncProcessor : IServerResyncProcessor
  {
    private readonly IMachinePersistentSettings machinePersistentSettings;
    private readonly ICompositeSettingsProvider settingsProvider;
    private readonly IAdDataAccessProvider adDataAccessProvider;
    private readonly IActiveDirectoryPasswordChangeFullSyncProcessor fullSyncProcessor;
    private readonly ILoggerService loggerService;

    public ServerResyncProcessor(IMachinePersistentSettings machinePersistentSettings, ICompositeSettingsProvider settingsProvider, IAdDataAccessProvider adDataAccessProvider, IActiveDirectoryPasswordChangeFullSyncProcessor fullSyncProcessor, ILoggerService loggerService)
    {
      this.machinePersistentSettings = machinePersistentSettings;
      this.settingsProvider = settingsProvider;
      this.adDataAccessProvider = adDataAccessProvider;
      this.fullSyncProcessor = fullSyncProcessor;
      this.loggerService = loggerService;
    }

    public void ResyncOtherServers(CancellationToken cancelToken)
    {
      try
      {
        // Load may return null. The null-conditional operators carry that null through to the API
        // key check below, which then ends the call with a warning.
        GarsaviaForAdSharedSettings settings = settingsProvider.Load()?.SharedSettings;

        // Don't bother continuing if the api key is not present.
        if (string.IsNullOrWhiteSpace(settings?.ApiKey))
        {
          loggerService.Warn(LogEventCategory.Configuration, LogEventFunctionalArea.ExternalCommunication, $"Cannot resync other servers because there is no API key in the settings.");
          return;
        }

        // Only the current delegate should check for servers that need resynced.
        if (settings.IsMachineTheCurrentDelegate(machinePersistentSettings.MachineId))
        {
          List<GarsaviaAdServerInfo> otherServerInfoList = GetOtherServersInfo().ToList();

          // List in case servers continue to be added before this is all said and done.
          List<GarsaviaAdServerInfo> serversToResync = new List<GarsaviaAdServerInfo>();

          foreach (GarsaviaAdServerInfo serverInfo in otherServerInfoList)
          {
            // Waits up to one second before each server. When this returns true the method returns
            // at once, and any servers collected so far are dropped without a sync.
            if (Utilities.TryWaitForCancel(cancelToken, TimeSpan.FromSeconds(1)))
            {
              return;
            }

            // Only process servers that have been flagged to need resync by the server itself.
            if (serverInfo.Server.NeedResync)
            {
              // Only the cn attribute is requested, because the result is used just to test
              // whether any child object exists under the server's full data-sets container.
              IReadOnlyList<LdapDirectoryObject> garsaviaDataSetsObjects = adDataAccessProvider.GetChildObjects(AdContainerId.GarsaviaServerFullDataSets(serverInfo.Server.MachineId).DistinguishedName.ToString(),
                new[] { "cn" });

              // If we have found no full data sets records for this server, add to the list to be resynced.
              if (!garsaviaDataSetsObjects.Any())
              {
                serversToResync.Add(serverInfo);
              }
            }
          }

          // If no server qualifies, the full-sync processor is not called at all.
          if (serversToResync.Any())
          {
            ProcessFull(serversToResync, cancelToken);
          }
        }
      }
      catch (Exception e)
      {
        loggerService.Error(LogEventCategory.Configuration, LogEventFunctionalArea.ExternalCommunication, e, $"Failed to process server resynchronization: {e.Message}");
      }
    }

    /// <summary>
    /// All collected servers go to the full-sync processor in a single call, with the same
    /// cancellation token.
    /// </summary>
    private void ProcessFull(IReadOnlyList<GarsaviaAdServerInfo> otherServersInfo, CancellationToken cancelToken)
    {
      fullSyncProcessor.ProcessFull(otherServersInfo, cancelToken);
    }

    private IReadOnlyList<GarsaviaAdServerInfo> GetOtherServersInfo()
    {
      return settingsProvider.GetServerContainers(false, false, false).Select(x => new GarsaviaAdServerInfo { Server = x }).ToArray();
    }
  }
}
