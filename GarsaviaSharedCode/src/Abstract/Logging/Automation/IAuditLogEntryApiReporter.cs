namespace GarsaviaSharedCode.Abstract.Logging.Automation
{
	/// <summary>
	/// Sends audit log entries to the API.
	/// </summary>
	public interface IAuditLogEntryApiReporter
	{
		void Init();

		void DeInit();
	}
}
