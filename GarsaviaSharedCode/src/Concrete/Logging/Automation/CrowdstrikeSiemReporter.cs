using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.Logging.Automation;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Concrete.Logging.Automation
{
	/// <summary>
	/// Forwards audit events to a CrowdStrike SIEM. The shared settings hold no SIEM settings, so there is nowhere to forward to and Init only says so.
	/// </summary>
	public class CrowdstrikeSiemReporter : ICrowdstrikeSiemReporter
	{
		private readonly ILoggerService loggerService;

		public CrowdstrikeSiemReporter(ILoggerService loggerService)
		{
			this.loggerService = loggerService;
		}

		public void Init() => loggerService.Info(LogEventCategory.Startup, LogEventFunctionalArea.Service, "CrowdStrike SIEM reporting is not configured; nothing will be sent.");

		public void DeInit() => loggerService.Debug(LogEventCategory.Shutdown, LogEventFunctionalArea.Service, "CrowdStrike SIEM reporting stopped.");
	}
}
