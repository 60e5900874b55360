using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Models.Audit
{
	/// <summary>
	/// An event written to the audit log.
	/// </summary>
	public class AuditEvent
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public AuditEvent(AuditEventKind kind, LogEventCategory category, LogEventFunctionalArea area, string message, object details)
		{
			Kind = kind;
			Category = category;
			Area = area;
			Message = message;
			Details = details;
		}

		public AuditEventKind Kind { get; }
		public LogEventCategory Category { get; }
		public LogEventFunctionalArea Area { get; }
		public string Message { get; }

		/// <summary>
		/// Extra data logged as JSON, or null.
		/// </summary>
		public object Details { get; }
	}
}
