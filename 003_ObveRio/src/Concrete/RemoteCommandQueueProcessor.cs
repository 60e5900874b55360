namespace ObveRio.Concrete
{
  using GarsaviaSharedCode.Abstract;
  using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
  using GarsaviaSharedCode.Abstract.WebComms;
  using GarsaviaSharedCode.Models;
  using GarsaviaSharedCode.Models.RemoteCommands;
  using ObveRio.Abstract;
  using System;
  using System.Threading;

  /// <summary>
  /// Fetches the remote commands queued for this server and runs each through the executor
  /// registered for its kind. One failing command does not stop the others.
  /// </summary>
  public class RemoteCommandQueueProcessor : IRemoteCommandQueueProcessor
  {
    private readonly IGarsaviaApiClient apiClient;
    private readonly IMachinePersistentSettings machineSettings;
    private readonly Func<RemoteCommandKind, IRemoteCommandExecutor> executorFactory;
    private readonly ILoggerService logger;

    public RemoteCommandQueueProcessor(IGarsaviaApiClient apiClient, IMachinePersistentSettings machineSettings,
      Func<RemoteCommandKind, IRemoteCommandExecutor> executorFactory, ILoggerService logger)
    {
      this.apiClient = apiClient;
      this.machineSettings = machineSettings;
      this.executorFactory = executorFactory;
      this.logger = logger;
    }

    public void ProcessQueue(CancellationToken cancelToken)
    {
      foreach (var command in this.apiClient.GetRemoteCommands(this.machineSettings.MachineId))
      {
        if (cancelToken.IsCancellationRequested)
          return;

        try
        {
          this.logger.Info(LogEventCategory.Background, LogEventFunctionalArea.ApplicationMaintenance, $"Running remote command {command.Id} ({command.Kind}).");
          this.executorFactory(command.Kind).Execute(command, cancelToken);
        }
        catch (Exception e)
        {
          this.logger.Error(LogEventCategory.Background, LogEventFunctionalArea.ApplicationMaintenance, e, $"Remote command {command.Id} ({command.Kind}) failed: {e.Message}");
        }
      }
    }
  }
}
