namespace ObveRio.Models
{
  using GarsaviaSharedCode.Abstract.DotNetFramework;
  using System;

  /// <summary>
  /// Raised by the relay when a request handler's task has finished.
  /// </summary>
  public class RequestHandlerCompletedEventArgs : EventArgs
  {
    public ITask Task { get; }

    public RequestHandlerCompletedEventArgs(ITask task)
    {
      this.Task = task;
    }
  }
}
