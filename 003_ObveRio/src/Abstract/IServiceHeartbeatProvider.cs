/*
 * Declares one parameterless void Pulse call for implementations to perform.
 */
namespace ObveRio.Abstract
{
  public interface IServiceHeartbeatProvider
  {
    void Pulse();
  }
}
