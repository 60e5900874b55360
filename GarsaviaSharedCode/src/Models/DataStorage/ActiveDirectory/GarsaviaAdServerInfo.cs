namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// A server that credential changes are passed on to.
	/// </summary>
	public class GarsaviaAdServerInfo
	{
		public GarsaviaAdServer Server { get; set; }
	}
}
