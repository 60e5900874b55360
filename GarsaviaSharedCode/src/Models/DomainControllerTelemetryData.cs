namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// Telemetry from a domain controller, with its OS configuration.
	/// </summary>
	public class DomainControllerTelemetryData : TelemetryData
	{
		public string OsConfiguration { get; set; }
	}
}
