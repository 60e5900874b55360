/*
 * Declares processing a command string with a stream reader and writer, under cancellation.
 */
namespace ObveRio.Abstract
{
  using GarsaviaSharedCode.Abstract.DotNetFramework;
  using System.Threading;

  public interface IRequestProcessor
  {
    void ProcessRequest(CancellationToken cancelToken, string command, IStreamReader reader, IStreamWriter writer);
  }
}
