namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// The part of the product a log entry comes from.
	/// </summary>
	public enum LogEventFunctionalArea
	{
		/// <summary>
		/// Undefined comes first, so it is the value (0) of an unset field. Inserting a value
		/// renumbers all the values after it.
		/// </summary>
		Undefined,
		ActiveDirectoryAccess,
		AdQuery,
		AlertQueue,
		ApplicationMaintenance,
		Configuration,
		CustomizeEmailDialog,
		Data,
		DataPersistence,
		DataSynchronization,
		Database,
		DirectoryVisibility,
		Driver,
		ExceptionHandling,
		ExternalCommunication,
		General,
		Licensing,
		ObveRio,
		PasswordMonitoring,
		Permanency,
		PullLogsCommandExecutor,
		Reporting,
		Request,
		ServerHealthWidget,
		Service,
		ServiceHealth,
		ServiceRelay,
		Settings,
		TelemetryReporting,
		UI_CONTROL_BINDING,
		UI_FORM,
		UsageReports
	}
}
