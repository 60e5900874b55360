using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models.E2E;

namespace GarsaviaSharedCode.Abstract.E2E
{
	/// <summary>
	/// Carries out one kind of E2E request.
	/// </summary>
	public interface IE2ERequestProcessor
	{
		/// <summary>
		/// Processes the request; cancelEvent is set when the listener stops.
		/// </summary>
		E2EResponse ProcessRequest(IManualResetEvent cancelEvent, E2ERequest request);
	}
}
