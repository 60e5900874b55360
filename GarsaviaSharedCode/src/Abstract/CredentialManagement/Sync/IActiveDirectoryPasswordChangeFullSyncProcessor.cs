using System.Collections.Generic;
using System.Threading;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Abstract.CredentialManagement.Sync
{
	/// <summary>
	/// Passes all cached credentials on to the given servers.
	/// </summary>
	public interface IActiveDirectoryPasswordChangeFullSyncProcessor
	{
		void ProcessFull(IReadOnlyList<GarsaviaAdServerInfo> otherServersInfo, CancellationToken cancelToken);
	}
}
