namespace ObveRio.Abstract
{
  using System.Threading;

  /// <summary>
  /// This abstraction handles running a resync on other Domain Controllers when trigged in the service process based on
  /// specific compromises. In most cases the resync will be performed by the web application code, but some compromise types
  /// like those coming in via Log Exporter or via Password Change Event Delta detection require a resync to be started
  /// from the service directly.
  /// </summary>
  public interface IServerResyncProcessor
  {
    /// <summary>
    /// Starts a resync on the other domain controllers.
    /// </summary>
    void ResyncOtherServers(CancellationToken cancelToken);
  }
}
