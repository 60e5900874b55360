using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.Logging.Automation;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.Logging.Automation;

namespace GarsaviaSharedCode.Concrete.Logging.Automation
{
	/// <summary>
	/// Sends audit log entries to the API, each as it is written.
	/// </summary>
	public class AuditLogEntryApiReporter : AuditLogForwarderBase, IAuditLogEntryApiReporter
	{
		private readonly IGarsaviaApiClient apiClient;

		public AuditLogEntryApiReporter(ILoggerService loggerService, IGarsaviaApiClient apiClient) : base(loggerService)
		{
			this.apiClient = apiClient;
		}

		/// <summary>
		/// Always returns true. No settings are checked.
		/// </summary>
		protected override bool Configure()
		{
			loggerService.Info(LogEventCategory.Startup, LogEventFunctionalArea.Service, "Audit log entries are sent to the API.");
			return true;
		}

		/// <summary>
		/// Failures of the client are not caught here.
		/// </summary>
		protected override void Send(AuditLogEntry entry) => apiClient.SendAuditLogEntry(entry);
	}
}
