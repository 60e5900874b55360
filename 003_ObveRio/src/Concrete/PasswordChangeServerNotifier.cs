/*
 * Passes a user's changed Active Directory credentials to the delta processor, together with every
 * server returned by the server-container lookup. Notify builds that server list first. If the
 * list is empty, it logs the fact and stops. Otherwise it checks the cancellation token once and
 * then passes credentials, servers and token on through ProcessDeltas.
 */
#nullable enable

using System.Collections.Generic;
using System.Linq;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.CredentialManagement.Sync;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using ObveRio.Abstract;

namespace ObveRio.Concrete
{
  public class PasswordChangeServerNotifier : IPasswordChangeServerNotifier
  {
    private readonly ICompositeSettingsProvider settingsProvider;
    private readonly IActiveDirectoryPasswordChangeDeltaProcessor deltaProcessor;
    private readonly ILoggerService loggerService;

    public PasswordChangeServerNotifier(ICompositeSettingsProvider settingsProvider, IActiveDirectoryPasswordChangeDeltaProcessor deltaProcessor, ILoggerService loggerService)
    {
      this.settingsProvider = settingsProvider;
      this.deltaProcessor = deltaProcessor;
      this.loggerService = loggerService;
    }

    /// <summary>
    /// Cancellation is checked only once, just before the hand-off. After ProcessDeltas starts,
    /// stopping depends on the delta processor and the token it receives.
    /// </summary>
    public void Notify(ActiveDirectoryUserCredentials credentials, System.Threading.CancellationToken cancelToken)
    {
      IReadOnlyList<GarsaviaAdServerInfo> otherServersInfo = GetOtherServersInfo();

      // An empty list is logged at Info level and ends the call without reaching the delta
      // processor.
      if (!otherServersInfo.Any())
      {
        loggerService.Info(LogEventCategory.Runtime, LogEventFunctionalArea.ApplicationMaintenance, $"No other servers found to notify of password change.");
        return;
      }

      if (cancelToken.IsCancellationRequested)
      {
        return;
      }

      ProcessDeltas(credentials, otherServersInfo, cancelToken);
    }

    private void ProcessDeltas(ActiveDirectoryUserCredentials credentials, IReadOnlyList<GarsaviaAdServerInfo> otherServersInfo, System.Threading.CancellationToken cancelToken)
    {
      deltaProcessor.ProcessDeltas(credentials, otherServersInfo, cancelToken);
    }

    private IReadOnlyList<GarsaviaAdServerInfo> GetOtherServersInfo()
    {
      // The three false flags are passed as they stand; each container is wrapped in a new
      // GarsaviaAdServerInfo, and an empty sequence gives an empty array, never null.
      return settingsProvider.GetServerContainers(false, false, false).Select(x => new GarsaviaAdServerInfo { Server = x }).ToArray();
    }
  }
}
