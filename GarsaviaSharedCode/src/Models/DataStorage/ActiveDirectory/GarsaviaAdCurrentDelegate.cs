using GarsaviaSharedCode.Models.EntitySearch.Enumeration;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// Data reported by the current delegate server.
	/// </summary>
	public class GarsaviaAdCurrentDelegate
	{
		public EnumeratedUserCounts UserCounts { get; set; }
	}
}
