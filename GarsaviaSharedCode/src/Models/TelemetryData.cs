using System;

namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// What a server reports about itself to the API.
	/// </summary>
	public class TelemetryData
	{
		public string ServerId { get; set; }
		public string ServerName { get; set; }
		public string Domain { get; set; }
		public string ProductVersion { get; set; }
		public string WindowsVersion { get; set; }
		public string NetFrameworkVersion { get; set; }
		public DateTime? InstallDate { get; set; }
		public string CurrentDelegate { get; set; }
	}
}
