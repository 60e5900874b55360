/*
 * Gives remote command executors a shared Execute: it rejects a null command or one whose Kind
 * differs from KindHandled, stores the command and token in properties, then calls the subclass's
 * parameterless ExecuteInternal, which reads them from there.
 */
namespace ObveRio.Concrete.RemoteCommandExecutors.Base
{
  using ObveRio.Abstract;
  using GarsaviaSharedCode.Abstract;
  using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
  using System;
  using System.Threading;
  using RemoteCommand = GarsaviaSharedCode.Models.RemoteCommands.RemoteCommand;

  public abstract class CommandExecutorBase : IRemoteCommandExecutor
  {

    public abstract GarsaviaSharedCode.Models.RemoteCommands.RemoteCommandKind KindHandled { get; }
    protected abstract void ExecuteInternal();

    protected RemoteCommand Command { get; private set; }
    protected CancellationToken CancelToken { get; private set; }

    protected readonly ILoggerService Logger;
    protected readonly IReadOnlySharedSettingsProvider SettingsProvider;

    public void Execute(RemoteCommand command, CancellationToken cancelToken)
    {
      // Null is rejected here; a Kind that differs from KindHandled is rejected next with
      // ArgumentOutOfRangeException, before ExecuteInternal runs.
      this.Command = command ?? throw new ArgumentNullException(nameof(command));
      
      //sanity check
      if(command.Kind != this.KindHandled)
        throw new ArgumentOutOfRangeException("command.Kind");

      // The token is stored before ExecuteInternal so subclasses can poll CancelToken between
      // their steps.
      this.CancelToken = cancelToken;
      this.ExecuteInternal();
    }

    protected CommandExecutorBase(ILoggerService logger, IReadOnlySharedSettingsProvider settingsProvider)
    {
      this.Logger = logger;
      this.SettingsProvider = settingsProvider;
    }
  }
}
