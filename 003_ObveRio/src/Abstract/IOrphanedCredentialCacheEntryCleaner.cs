namespace ObveRio.Abstract
{
  using System.Threading;

  /// <summary>
  /// Removes cache entries that have no stored user credential data.
  /// </summary>
  public interface IOrphanedCredentialCacheEntryCleaner
  {
    /// <summary>
    /// Examines the cache to look for entries that don't have stored AD user credential data.
    /// Such entries are bogus because they can't represent any compromises and shouldn't have
    /// created audit log entries or email alerts.
    /// </summary>
    void Execute(CancellationToken cancelToken);
  }
}
