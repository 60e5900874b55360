namespace ObveRio.Abstract
{
  using ObveRio.Models;
  using System;

  /// <summary>
  /// The service relay, which routes requests from Garsavia Control to ObveRio, and responses back to Garsavia Control.
  /// </summary>
  public interface IObveRioRelay
  {
    //--------
    // Events
    //--------
    event EventHandler<RequestHandlerCompletedEventArgs> HandlerCompleted;

    //--------
    // Server Lifecycle Methods
    //--------
    void Start();
    /// <summary>
    /// HandlerCompleted fires as each relayed request finishes.
    /// </summary>
    void Stop();
  }
}
