using System.Threading;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Synchronizes the cached user credentials with the API.
	/// </summary>
	public interface ICredentialSynchronizationProvider
	{
		void Execute(CancellationToken cancelToken);
	}
}
