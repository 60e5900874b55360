namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Archives old log files and removes the archives over the limit.
	/// </summary>
	public interface ILogArchiver
	{
		/// <param name="logsFolder">Folder of the logs; null for the product's logs folder.</param>
		/// <param name="maxArchiveCount">How many archives to keep.</param>
		void ArchivePreviousAndPurgeOverflow(string logsFolder, int maxArchiveCount);
	}
}
