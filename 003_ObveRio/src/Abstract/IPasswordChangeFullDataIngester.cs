/*
 * Declares one cancellable void IngestFullData operation for implementations to perform.
 */
namespace ObveRio.Abstract
{
  using System.Threading;

  public interface IPasswordChangeFullDataIngester
  {
    void IngestFullData(CancellationToken cancelToken);
  }
}
