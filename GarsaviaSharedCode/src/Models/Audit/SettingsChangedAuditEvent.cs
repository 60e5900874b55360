using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Models.Audit
{
	/// <summary>
	/// A user changed settings; the details are the differences.
	/// </summary>
	public class SettingsChangedAuditEvent : AuditEvent
	{
		public SettingsChangedAuditEvent(LogEventCategory category, LogEventFunctionalArea area, string username, object diff, AuditEventKind kind)
			: base(kind, category, area, $"Settings changed by {username}", diff)
		{
		}
	}
}
