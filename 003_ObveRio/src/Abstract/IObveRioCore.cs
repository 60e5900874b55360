namespace ObveRio.Abstract
{
  using System;

  /// <summary>
  /// The core service class that gets composed by the overall service.
  /// </summary>
  public interface IObveRioCore : IDisposable
  {
    /// <summary>
    /// Start and Stop control the core service; Dispose releases its resources.
    /// </summary>
    void Start();
    void Stop();
  }
}
