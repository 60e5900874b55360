namespace GarsaviaSharedCode.Models.RemoteCommands
{
	/// <summary>
	/// What a remote command asks the service to do.
	/// </summary>
	public enum RemoteCommandKind
	{
		RetrieveLogs,
	}
}
