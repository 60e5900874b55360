namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// One health check, warning or error of a server.
	/// </summary>
	public class ServiceHealthStatusDataItem
	{
		public AlertTracking AlertTracking { get; set; } = new AlertTracking();

		/// <summary>
		/// The error seen at the last check.
		/// </summary>
		public HealthErrorData LastErrorData { get; set; }

		/// <summary>
		/// Show LastErrorData's message instead of the original one.
		/// </summary>
		public bool ShowMessageFromLastErrorData { get; set; }
	}
}
