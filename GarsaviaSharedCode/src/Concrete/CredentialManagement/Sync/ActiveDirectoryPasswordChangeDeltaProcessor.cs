using System.Collections.Generic;
using System.Threading;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.CredentialManagement.Sync;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Concrete.CredentialManagement.Sync
{
	/// <summary>
	/// Passes one changed credential to each other server, under its Deltas container.
	/// </summary>
	public class ActiveDirectoryPasswordChangeDeltaProcessor : CredentialPassOnWriter, IActiveDirectoryPasswordChangeDeltaProcessor
	{
		public ActiveDirectoryPasswordChangeDeltaProcessor(IAdDataAccessProvider adDataAccessProvider, IMachinePersistentSettings machineSettings)
			: base(adDataAccessProvider, machineSettings)
		{
		}

		public void ProcessDeltas(ActiveDirectoryUserCredentials credentials, IReadOnlyList<GarsaviaAdServerInfo> otherServersInfo, CancellationToken cancelToken)
		{
			// Cancellation is checked only before the write; once started, the write runs to the
			// end.
			if (!cancelToken.IsCancellationRequested)
			{
				// Writes to the Deltas container, where the full sync writes to Full Data Sets.
				WriteForServers(new[] { credentials }, otherServersInfo, AdContainerId.GarsaviaServerDeltas);
			}
		}
	}
}
