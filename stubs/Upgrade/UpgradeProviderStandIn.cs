// Stands in for the vendor's update server. No update channel is in the files, so there is never an
// update to find or download; each ask is logged.
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models;

namespace GarsaviaStubs.Upgrade
{
	/// <summary>
	/// No newer version is ever offered.
	/// </summary>
	public class UpgradeProviderStandIn : IUpgradeProvider
	{
		private readonly ILoggerService loggerService;

		public UpgradeProviderStandIn(ILoggerService loggerService)
		{
			this.loggerService = loggerService;
		}

		public bool IsUpdateAvailable()
		{
			loggerService.Info(LogEventCategory.UI, LogEventFunctionalArea.ApplicationMaintenance, "Update check: no update channel, no update available.");
			return false;
		}

		public bool DownloadUpdate()
		{
			loggerService.Warn(LogEventCategory.UI, LogEventFunctionalArea.ApplicationMaintenance, "Update download: no update channel, nothing downloaded.");
			return false;
		}
	}
}
