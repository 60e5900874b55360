using Microsoft.Win32;
using ObveRio;
using System.Net;
using System.Net.Sockets;

namespace Security.Tests
{
	/// <summary>
	/// The service's own container, with the relay on a free port of the test run's registry.
	/// </summary>
	public abstract class ServiceTestBase : PartTestBase
	{
		protected readonly int port;

		protected ServiceTestBase()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			using (var key = Registry.LocalMachine.CreateSubKey(ProductKey))
			{
				key.SetValue("ServicePort", port, RegistryValueKind.DWord);
			}
			container = ContainerRegistration.RegisterServices();
		}
	}
}
