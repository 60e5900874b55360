/*
 * Declares executing a single RemoteCommand under a cancellation token; CommandExecutorBase
 * implements it.
 */
namespace ObveRio.Abstract
{
  using System.Threading;
  using RemoteCommand = GarsaviaSharedCode.Models.RemoteCommands.RemoteCommand;

  public interface IRemoteCommandExecutor
  {
    void Execute(RemoteCommand command, CancellationToken cancelToken);
  }
}
