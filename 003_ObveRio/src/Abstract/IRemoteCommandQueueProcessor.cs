/*
 * Declares one cancellable void ProcessQueue operation for implementations to perform.
 */
namespace ObveRio.Abstract
{
  using System.Threading;

  public interface IRemoteCommandQueueProcessor
  {
    void ProcessQueue(CancellationToken cancelToken);
  }
}
