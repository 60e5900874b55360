/*
 * Declares a handler that takes a token and socket and returns ITask.
 */
namespace ObveRio.Abstract
{
  using GarsaviaSharedCode.Abstract.DotNetFramework;
  using System.Threading;

  public interface IObveRioRequestHandler
  {
    ITask HandleRequest(CancellationToken cancelToken, ISocket socket);
  }
}
