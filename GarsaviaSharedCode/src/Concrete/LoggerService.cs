using System;
using Newtonsoft.Json;
using NLog;

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.Audit;
using GarsaviaSharedCode.Models.Logging.Automation;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// ILoggerService over NLog. Entries carry the event properties "category" and "area";
	/// audit and automation entries go to the loggers "Audit" and "Automation".
	/// </summary>
	public class LoggerService : ILoggerService
	{
		/// <summary>
		/// NLog rules pick the targets by these logger names.
		/// </summary>
		private static readonly Logger MainLogger = LogManager.GetLogger("Garsavia");
		private static readonly Logger AuditLogger = LogManager.GetLogger("Audit");
		private static readonly Logger AutomationLogger = LogManager.GetLogger("Automation");
		private readonly IDateTimeProvider dateTimeProvider;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public LoggerService(IDateTimeProvider dateTimeProvider)
		{
			this.dateTimeProvider = dateTimeProvider;
		}

		public void Trace(LogEventCategory category, LogEventFunctionalArea area, string message) => Write(MainLogger, LogLevel.Trace, category, area, null, message);
		/// <summary>
		/// These entries have no area, so it is written as Undefined.
		/// </summary>
		public void Trace(TraceLoggingCategory category, string message) => Write(MainLogger, LogLevel.Trace, category, null, null, message);
		public void Debug(LogEventCategory category, LogEventFunctionalArea area, string message) => Write(MainLogger, LogLevel.Debug, category, area, null, message);
		public void Info(LogEventCategory category, LogEventFunctionalArea area, string message) => Write(MainLogger, LogLevel.Info, category, area, null, message);
		public void Info(string message) => Write(MainLogger, LogLevel.Info, null, null, null, message);
		public void Warn(LogEventCategory category, LogEventFunctionalArea area, string message) => Write(MainLogger, LogLevel.Warn, category, area, null, message);
		public void Warn(string message) => Write(MainLogger, LogLevel.Warn, null, null, null, message);
		public void Error(LogEventCategory category, LogEventFunctionalArea area, Exception ex, string message) => Write(MainLogger, LogLevel.Error, category, area, ex, message);
		public void Error(LogEventCategory category, LogEventFunctionalArea area, string message) => Write(MainLogger, LogLevel.Error, category, area, null, message);
		public void Error(Exception ex, string message) => Write(MainLogger, LogLevel.Error, null, null, ex, message);

		/// <summary>
		/// NLog has no critical level: written as Fatal.
		/// </summary>
		public void Critical(LogEventCategory category, LogEventFunctionalArea area, Exception ex, string message) => Write(MainLogger, LogLevel.Fatal, category, area, ex, message);
		public void Fatal(LogEventCategory category, LogEventFunctionalArea area, Exception ex, string message) => Write(MainLogger, LogLevel.Fatal, category, area, ex, message);
		public void Fatal(Exception ex, string message) => Write(MainLogger, LogLevel.Fatal, null, null, ex, message);

		public void Audit(AuditEvent auditEvent, bool flush)
		{
			// Written as "Kind: message", followed by the details as JSON when there are any.
			string details = auditEvent.Details == null ? "" : " " + JsonConvert.SerializeObject(auditEvent.Details);
			Write(AuditLogger, LogLevel.Info, auditEvent.Category, auditEvent.Area, null, auditEvent.Kind + ": " + auditEvent.Message + details);
			if (flush)
			{
				// Flushes every NLog target, so the audit entry is written before the call
				// returns.
				LogManager.Flush();
			}
		}

		public void AutomationInfo(AutomationEventKind kind, object data = null)
		{
			// For example, "Kind {json}", or just the kind when there is no data.
			string text = data == null ? kind.ToString() : kind + " " + JsonConvert.SerializeObject(data);
			Write(AutomationLogger, LogLevel.Info, null, null, null, text);
		}

		private void Write(Logger logger, LogLevel level, object category, object area, Exception ex, string message)
		{
			// Disabled levels return before any entry is built.
			if (!logger.IsEnabled(level))
			{
				return;
			}
			// The timestamp comes from the date provider, not from NLog's clock.
			var entry = new LogEventInfo(level, logger.Name, message) { Exception = ex, TimeStamp = dateTimeProvider.Now };
			// Null is written as Undefined, so both properties always carry a value. Several
			// category enums share the "category" property.
			entry.Properties["category"] = category ?? LogEventCategory.Undefined;
			entry.Properties["area"] = area ?? LogEventFunctionalArea.Undefined;
			logger.Log(entry);
		}
	}
}
