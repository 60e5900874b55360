using System.Net.Sockets;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// Makes System.Net.Sockets sockets.
	/// </summary>
	public class SocketFactory : ISocketFactory
	{
		/// <summary>
		/// Makes a new socket.
		/// </summary>
		public ISocket Create(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType)
		{
			return new SocketWrapper(new Socket(addressFamily, socketType, protocolType));
		}
	}
}
