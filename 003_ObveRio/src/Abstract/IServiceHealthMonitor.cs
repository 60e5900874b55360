/*
 * Declares start and stop hooks, a connectivity check and a cancellable checkup.
 */
namespace ObveRio.Abstract
{
  using System.Threading;

  public interface IServiceHealthMonitor
  {
    void ServiceStarting();
    void ServiceStopping();
    void PerformConnectivityCheck();
    void PerformCheckup(CancellationToken cancelToken);
  }
}
