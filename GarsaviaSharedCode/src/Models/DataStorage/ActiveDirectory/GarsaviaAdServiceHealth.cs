namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// A server and the health it reported.
	/// </summary>
	public class GarsaviaAdServiceHealth
	{
		public GarsaviaAdServer Server { get; set; }

		public ServiceHealthStatusData Data { get; set; } = new ServiceHealthStatusData();
	}
}
