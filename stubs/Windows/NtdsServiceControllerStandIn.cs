// Stands in for the service controller that the health monitor asks about the NTDS (Active Directory
// Domain Services) service. There is no NTDS here; the directory is the JSON stand-in, which is
// always up, so every service reads as Running.
using System.ServiceProcess;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaStubs.Windows
{
	/// <summary>
	/// Reports the service as running.
	/// </summary>
	public class NtdsServiceControllerStandIn : IServiceController
	{
		public string ServiceName { get; set; }

		public ServiceControllerStatus Status => ServiceControllerStatus.Running;

		public void Dispose()
		{
		}
	}
}
