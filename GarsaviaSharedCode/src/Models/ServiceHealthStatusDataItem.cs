namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// A health problem of a server, as kept in its health record.
	/// </summary>
	public class ServiceHealthStatusDataItem
	{
		public ServiceHealthAlertTracking AlertTracking { get; set; }

		/// <summary>
		/// The problem as last seen.
		/// </summary>
		public ServiceHealthError LastErrorData { get; set; }

		/// <summary>
		/// True to show the last message rather than the original one.
		/// </summary>
		public bool ShowMessageFromLastErrorData { get; set; }
	}
}
