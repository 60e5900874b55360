namespace ObveRio.Abstract
{
  /// <summary>
  /// Pulls new filter log entries into the upload queue.
  /// </summary>
  public interface IFilterLogIngester
  {
    /// <summary>
    /// Reads new entries from the local file filter log and queues them for upload.
    /// </summary>
    /// <returns>
    /// True if records were successfully ingested, otherwise false to stop processing timer.
    /// </returns>
    bool Ingest();
  }
}
