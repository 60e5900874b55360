using ObveRio;
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Security.Tests
{
	/// <summary>
	/// The service's own container, with the relay on a free port of the test run's registry, held until the
	/// test ends.
	/// </summary>
	public abstract class ServiceTestBase : PartTestBase
	{
		private readonly HeldPort relayPort = new HeldPort("ServicePort");

		protected ServiceTestBase()
		{
			container = ContainerRegistration.RegisterServices();
		}

		protected int RelayPort => relayPort.Number;

		/// <summary>
		/// Sends the request line and the lines of its values as the relay's clients do (UTF-16) and reads
		/// the two reply lines, trying again until the relay listens (the core starts it after its initial steps).
		/// </summary>
		protected string[] SendToRelay(string request, params string[] values)
		{
			var deadline = DateTime.UtcNow.AddSeconds(20);
			while (true)
			{
				try
				{
					using (var client = new TcpClient("127.0.0.1", RelayPort))
					using (var stream = client.GetStream())
					{
						var lines = Encoding.Unicode.GetBytes(string.Concat(new[] { request }.Concat(values).Select(x => x + "\r\n")));
						stream.Write(lines, 0, lines.Length);
						var reader = new StreamReader(stream, Encoding.UTF8);
						return new[] { reader.ReadLine(), reader.ReadLine() };
					}
				}
				catch (SocketException) when (DateTime.UtcNow < deadline)
				{
					Thread.Sleep(200);
				}
			}
		}

		public override void Dispose()
		{
			base.Dispose();
			relayPort.Dispose();
		}
	}
}
