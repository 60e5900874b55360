namespace ObveRio.Abstract
{
  using System.Threading;

  /// <summary>
  /// This is a facade/bridge to the IUserCredentialPolicyStatusSynchronizer, which is not singleton.
  /// </summary>
  public interface IUserCredentialPolicyStatusSynchronizerProvider
  {
    /// <summary>
    /// Runs the policy status sync through this provider.
    /// </summary>
    void Execute(CancellationToken cancelToken);
  }
}
