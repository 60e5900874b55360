namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// What a log entry is about.
	/// </summary>
	public enum LogEventCategory
	{
		Undefined,
		AdAccess,
		AdDataAccess,
		Algorithm,
		Background,
		Configuration,
		ConnectionState,
		Console,
		CredentialCache,
		Database,
		DirectoryVisibility,
		FatalError,
		ForActiveDirectoryService,
		Lifecycle,
		RemoteProcedureCall,
		Runtime,
		SaasUsage,
		Settings,
		Shutdown,
		Startup,
		System,
		Telemetry,
		/// <summary>
		/// UI, Ui and UserInterface are three separate values, not aliases.
		/// </summary>
		UI,
		Ui,
		UserInterface
	}
}
