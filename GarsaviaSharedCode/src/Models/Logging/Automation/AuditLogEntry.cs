using System;

namespace GarsaviaSharedCode.Models.Logging.Automation
{
	/// <summary>
	/// One entry of the audit log, as the audit reporters send it on.
	/// </summary>
	public class AuditLogEntry
	{
		public DateTime Time { get; set; }
		public string Category { get; set; }
		public string Area { get; set; }

		/// <summary>
		/// The text the "Audit" logger wrote, e.g. "StartService: ObveRio is starting up.".
		/// </summary>
		public string Message { get; set; }
	}
}
