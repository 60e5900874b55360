using System.Collections.Generic;

using GarsaviaSharedCode.Models.E2E;

namespace GarsaviaSharedCode.Abstract.E2E
{
	/// <summary>
	/// Receives E2E requests on 127.0.0.1 and hands each to the processor of its command.
	/// </summary>
	public interface IE2ERequestListener
	{
		/// <summary>
		/// Starts listening on the port in the background.
		/// </summary>
		void Start(int port, IReadOnlyDictionary<E2ERequestCommand, IE2ERequestProcessor> processors);

		/// <summary>
		/// Stops listening and sets the cancel event of running requests.
		/// </summary>
		void Stop();
	}
}
