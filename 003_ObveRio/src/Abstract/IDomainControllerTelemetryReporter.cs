/*
 * Declares one parameterless void Report operation for implementations to perform.
 */
namespace ObveRio.Abstract
{
  public interface IDomainControllerTelemetryReporter
  {
    void Report();
  }
}
