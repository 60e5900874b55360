/*
 * Declares one cancellable void SynchronizeHealthStatus operation for implementations to perform.
 */
namespace ObveRio.Abstract
{
  using System.Threading;

  public interface IServerHealthDataSynchronizer
  {
    void SynchronizeHealthStatus(CancellationToken cancelToken);
  }
}
