/*
 * Declares one cancellable void IngestDeltas operation for implementations to perform.
 */
namespace ObveRio.Abstract
{
  using System.Threading;

  public interface IPasswordChangeDeltaIngester
  {
    void IngestDeltas(CancellationToken cancelToken);
  }
}
