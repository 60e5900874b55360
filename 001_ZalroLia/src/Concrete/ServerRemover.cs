using System.Windows.Forms;
using ZalroLia.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Models.ActiveDirectory;

namespace ZalroLia.Concrete
{
	/// <summary>
	/// Schedules a server's removal: its container, with its health records, is moved to a TRASH- container
	/// that the service's trash disposal deletes later. Nothing is shown; a failure is thrown to the caller.
	/// </summary>
	public class ServerRemover : IServerRemover
	{
		private readonly IAdTemporaryStorageProvider temporaryStorageProvider;

		public ServerRemover(IAdTemporaryStorageProvider temporaryStorageProvider)
		{
			this.temporaryStorageProvider = temporaryStorageProvider;
		}

		public void RemoveServer(IWin32Window messageBoxParent, string machineId)
		{
			temporaryStorageProvider.ReleaseSpecifiedContainer(AdContainerId.GarsaviaServer(machineId).DistinguishedName.ToString());
		}
	}
}
