// Stands in for WMI queries about this machine, which Mono lacks. The product makes no WMI query
// through it, so it has nothing to answer.
using GarsaviaSharedCode.Abstract;

namespace GarsaviaStubs.Windows
{
	/// <summary>
	/// No WMI on this platform.
	/// </summary>
	public class WmiQueryProviderStandIn : IWmiQueryProvider
	{
	}
}
