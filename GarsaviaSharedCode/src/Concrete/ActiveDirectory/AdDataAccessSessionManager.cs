using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Concrete.ActiveDirectory
{
	/// <summary>
	/// The directory is reached through IAdDataAccessProvider, which keeps no sessions open between
	/// calls, so there is no cleanup to stop; the request is only logged.
	/// </summary>
	public class AdDataAccessSessionManager : IAdDataAccessSessionManager
	{
		private readonly ILoggerService loggerService;

		public AdDataAccessSessionManager(ILoggerService loggerService)
		{
			this.loggerService = loggerService;
		}

		public void NotifyCancelSessionCleanupOperations()
		{
			loggerService.Debug(LogEventCategory.Shutdown, LogEventFunctionalArea.ActiveDirectoryAccess, "Directory session cleanup cancelled; no sessions are held open.");
		}
	}
}
