using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.Logging.Automation;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Concrete.Logging.Automation
{
	/// <summary>
	/// Sends audit log entries to the API. No API call for audit entries exists, so Init only says that nothing is sent.
	/// </summary>
	public class AuditLogEntryApiReporter : IAuditLogEntryApiReporter
	{
		private readonly ILoggerService loggerService;

		public AuditLogEntryApiReporter(ILoggerService loggerService)
		{
			this.loggerService = loggerService;
		}

		public void Init() => loggerService.Info(LogEventCategory.Startup, LogEventFunctionalArea.Service, "Audit log reporting to the API is not configured; nothing will be sent.");

		public void DeInit() => loggerService.Debug(LogEventCategory.Shutdown, LogEventFunctionalArea.Service, "Audit log reporting to the API stopped.");
	}
}
