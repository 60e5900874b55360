using System;

using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.Audit;
using GarsaviaSharedCode.Models.Logging.Automation;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Writes the product's log, audit and automation entries.
	/// </summary>
	public interface ILoggerService
	{
		void Trace(LogEventCategory category, LogEventFunctionalArea area, string message);
		void Trace(TraceLoggingCategory category, string message);
		void Debug(LogEventCategory category, LogEventFunctionalArea area, string message);
		void Info(LogEventCategory category, LogEventFunctionalArea area, string message);
		void Info(string message);
		void Warn(LogEventCategory category, LogEventFunctionalArea area, string message);
		void Warn(string message);
		void Error(LogEventCategory category, LogEventFunctionalArea area, Exception ex, string message);
		void Error(LogEventCategory category, LogEventFunctionalArea area, string message);
		void Error(Exception ex, string message);
		void Critical(LogEventCategory category, LogEventFunctionalArea area, Exception ex, string message);
		void Fatal(LogEventCategory category, LogEventFunctionalArea area, Exception ex, string message);
		void Fatal(Exception ex, string message);

		/// <summary>
		/// Writes the event to the audit log; flush writes everything out at once (e.g. on shutdown).
		/// </summary>
		void Audit(AuditEvent auditEvent, bool flush);

		/// <summary>
		/// Writes an event for test automation, with optional data logged as JSON.
		/// </summary>
		void AutomationInfo(AutomationEventKind kind, object data = null);
	}
}
