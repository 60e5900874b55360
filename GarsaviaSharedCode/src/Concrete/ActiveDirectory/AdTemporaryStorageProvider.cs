using System;
using System.DirectoryServices;
using System.Linq;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;

namespace GarsaviaSharedCode.Concrete.ActiveDirectory
{
	/// <summary>
	/// Releases a container by moving it, with everything below it, to CN=TRASH-&lt;guid&gt; under the
	/// product's root container; the trash disposer deletes it later.
	/// </summary>
	public class AdTemporaryStorageProvider : IAdTemporaryStorageProvider
	{
		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly ILoggerService loggerService;

		public AdTemporaryStorageProvider(IAdDataAccessProvider adDataAccessProvider, ILoggerService loggerService)
		{
			this.adDataAccessProvider = adDataAccessProvider;
			this.loggerService = loggerService;
		}

		public void ReleaseSpecifiedContainer(string distinguishedName)
		{
			if (!adDataAccessProvider.ObjectExists(distinguishedName))
			{
				return;
			}

			// The provider has no move, so each object's payload is copied to the same place below the
			// trash container (parents first), then the original tree is deleted.
			string trashDn = $"CN=TRASH-{Guid.NewGuid():N},{AdContainerId.Garsavia().DistinguishedName}";
			var objects = adDataAccessProvider.GetChildObjects(distinguishedName, SearchScope.Subtree, "(objectClass=*)", new[] { "distinguishedName" }, CancellationToken.None);
			foreach (var item in objects.OrderBy(x => x.DistinguishedName.Length))
			{
				string relative = item.DistinguishedName.Substring(0, item.DistinguishedName.Length - distinguishedName.Length).TrimEnd(',');
				string target = relative.Length == 0 ? trashDn : relative + "," + trashDn;
				adDataAccessProvider.WriteUrlPayload(target, adDataAccessProvider.ReadUrlPayload<object>(item.DistinguishedName));
			}
			adDataAccessProvider.DeleteObject(distinguishedName, true);

			loggerService.Info(LogEventCategory.AdDataAccess, LogEventFunctionalArea.Permanency, $"Moved {distinguishedName} to {trashDn} for removal.");
		}
	}
}
