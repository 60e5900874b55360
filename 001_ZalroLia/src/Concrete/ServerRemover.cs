using System.Windows.Forms;
using ZalroLia.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Models.ActiveDirectory;

namespace ZalroLia.Concrete
{
	/// <summary>
	/// Removes a server's container, with its health records, from the directory.
	/// </summary>
	public class ServerRemover : IServerRemover
	{
		private readonly IAdDataAccessProvider adDataAccessProvider;

		public ServerRemover(IAdDataAccessProvider adDataAccessProvider)
		{
			this.adDataAccessProvider = adDataAccessProvider;
		}

		public void RemoveServer(IWin32Window messageBoxParent, string machineId)
		{
			var dn = AdContainerId.GarsaviaServer(machineId).DistinguishedName.ToString();
			if (adDataAccessProvider.ObjectExists(dn))
			{
				adDataAccessProvider.DeleteObject(dn, true);
			}
		}
	}
}
