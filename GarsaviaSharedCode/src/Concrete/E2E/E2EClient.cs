using System.IO;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.E2E;

namespace GarsaviaSharedCode.Concrete.E2E
{
	/// <summary>
	/// Sends one request per connection: the request JSON as one UTF-8 line, the response JSON
	/// back as one line.
	/// </summary>
	public class E2EClient : IE2EClient
	{
		private readonly IFileOperations fileOps;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public E2EClient(IFileOperations fileOps)
		{
			this.fileOps = fileOps;
		}

		public void Execute(string host, int port, string inFile, string outFile)
		{
			// Written again without indentation, so the request is one line.
			string request = JToken.Parse(fileOps.ReadAllText(inFile)).ToString(Formatting.None);
			using (var tcp = new TcpClient(host, port))
			using (var stream = tcp.GetStream())
			using (var reader = new StreamReader(stream, Encoding.UTF8))
			using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
			{
				writer.WriteLine(request);
				writer.Flush();
				fileOps.WriteAllText(outFile, reader.ReadLine() ?? "");
			}
		}
	}
}
