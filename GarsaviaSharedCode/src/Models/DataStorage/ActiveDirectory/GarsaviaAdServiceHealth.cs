namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// Health record of a server, kept in its Health Status container.
	/// </summary>
	public class GarsaviaAdServiceHealth
	{
		public GarsaviaAdServer Server { get; set; }

		public ServiceHealthStatusData Data { get; set; } = new ServiceHealthStatusData();
	}
}
