using System;
using Newtonsoft.Json;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// Record of a server running the service, kept in its container.
	/// </summary>
	public class GarsaviaAdServer
	{
		public string MachineId { get; set; }

		public string ServerName { get; set; }

		public string GarsaviaForAdVersion { get; set; }

		public string ServerOsVersion { get; set; }

		public DateTime LastHeartbeatUtc { get; set; }

		/// <summary>
		/// The last heartbeat in local time.
		/// </summary>
		[JsonIgnore]
		public DateTime LastHeartbeat => LastHeartbeatUtc.ToLocalTime();

		/// <summary>
		/// Set when the server needs all credentials sent again.
		/// </summary>
		public bool NeedResync { get; set; }
	}
}
