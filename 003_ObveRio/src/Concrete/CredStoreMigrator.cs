namespace ObveRio.Concrete
{
	using GarsaviaSharedCode.Abstract;
	using GarsaviaSharedCode.Models;
	using ObveRio.Abstract;
	using System.Threading;

	/// <summary>
	/// Migrates the credential store at startup. The store has a single format in this version, so
	/// there is nothing to convert; the run is logged.
	/// </summary>
	public class CredStoreMigrator : ICredStoreMigrator
	{
		private readonly ILoggerService loggerService;

		public CredStoreMigrator(ILoggerService loggerService)
		{
			this.loggerService = loggerService;
		}

		public void Migrate(CancellationToken cancelToken)
		{
			this.loggerService.Debug(LogEventCategory.CredentialCache, LogEventFunctionalArea.DataPersistence, "Credential store is at the current format; nothing to migrate.");
		}
	}
}
