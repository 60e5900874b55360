using System.Net.Sockets;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// Makes sockets.
	/// </summary>
	public interface ISocketFactory
	{
		/// <summary>
		/// Makes a new socket.
		/// </summary>
		ISocket Create(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType);
	}
}
