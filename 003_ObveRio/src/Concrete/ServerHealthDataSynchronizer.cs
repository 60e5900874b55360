namespace ObveRio.Concrete
{
  using GarsaviaSharedCode.Concrete;
  using ObveRio.Abstract;
  using System.Threading;

  /// <summary>
  /// Writes this server's health record to the directory on each health cycle, so the console
  /// sees the latest server record and health items.
  /// </summary>
  public class ServerHealthDataSynchronizer : IServerHealthDataSynchronizer
  {
    private readonly ServiceHealthStatus healthStatus;

    public ServerHealthDataSynchronizer(ServiceHealthStatus healthStatus)
    {
      this.healthStatus = healthStatus;
    }

    public void SynchronizeHealthStatus(CancellationToken cancelToken)
    {
      if (cancelToken.IsCancellationRequested)
        return;

      this.healthStatus.WriteRecord();
    }
  }
}
