using System.Net;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// Name lookups through System.Net.Dns.
	/// </summary>
	public class DnsWrapper : IDns
	{
		/// <summary>
		/// The host name of this machine.
		/// </summary>
		public string GetLocalHostName()
		{
			return Dns.GetHostName();
		}
	}
}
