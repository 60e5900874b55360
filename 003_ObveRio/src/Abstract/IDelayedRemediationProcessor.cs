namespace ObveRio.Abstract
{
  using System.Threading;

  /// <summary>
  /// Runs deferred remediations in one pass.
  /// </summary>
  public interface IDelayedRemediationProcessor
  {
    /// <summary>
    /// Run a single pass of the processor and determine if there are any deferred remediations that need to be applied.
    /// </summary>
    /// <remarks>
    /// The method should run synchronously and not leave operations incomplete.
    /// 
    /// Handle the passed cancellation token so the method can terminate early if needed.
    /// 
    /// The method may be called when there is nothing to do and should not assume there will be items awaiting processing.
    /// </remarks>
    void ProcessDeferredRemediations(CancellationToken cancelToken);
  }
}
