using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.CredentialManagement.Sync;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Concrete.CredentialManagement.Sync
{
	/// <summary>
	/// Passes every cached credential to each given server, under its Full Data Sets container.
	/// </summary>
	public class ActiveDirectoryPasswordChangeFullSyncProcessor : CredentialPassOnWriter, IActiveDirectoryPasswordChangeFullSyncProcessor
	{
		private readonly ISecureUserCredentialStorage credentialStorage;
		private readonly ILoggerService loggerService;

		public ActiveDirectoryPasswordChangeFullSyncProcessor(IAdDataAccessProvider adDataAccessProvider, IMachinePersistentSettings machineSettings,
			ISecureUserCredentialStorage credentialStorage, ILoggerService loggerService)
			: base(adDataAccessProvider, machineSettings)
		{
			this.credentialStorage = credentialStorage;
			this.loggerService = loggerService;
		}

		public void ProcessFull(IReadOnlyList<GarsaviaAdServerInfo> otherServersInfo, CancellationToken cancelToken)
		{
			// TakeWhile stops listing once cancelled; records that Load returns as null are
			// dropped, so the written count can be below the number of records.
			var credentials = credentialStorage.ListAllUserRecords()
				.TakeWhile(x => !cancelToken.IsCancellationRequested)
				.Select(credentialStorage.Load).Where(x => x != null).ToList();
			// A cancelled run writes nothing instead of a partial set.
			if (cancelToken.IsCancellationRequested)
			{
				return;
			}
			int written = WriteForServers(credentials, otherServersInfo, AdContainerId.GarsaviaServerFullDataSets);
			loggerService.Info(LogEventCategory.CredentialCache, LogEventFunctionalArea.DataSynchronization, $"Full credential sync wrote {written} record(s) for {otherServersInfo.Count} server(s).");
		}
	}
}
