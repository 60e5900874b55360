using System.Collections.Generic;
using System.Threading;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Abstract.CredentialManagement.Sync
{
	/// <summary>
	/// Passes a changed credential on to the other servers.
	/// </summary>
	public interface IActiveDirectoryPasswordChangeDeltaProcessor
	{
		void ProcessDeltas(ActiveDirectoryUserCredentials credentials, IReadOnlyList<GarsaviaAdServerInfo> otherServersInfo, CancellationToken cancelToken);
	}
}
