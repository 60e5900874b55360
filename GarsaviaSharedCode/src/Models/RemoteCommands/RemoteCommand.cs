namespace GarsaviaSharedCode.Models.RemoteCommands
{
	/// <summary>
	/// A command sent to the service through the API.
	/// </summary>
	public class RemoteCommand
	{
		public string Id { get; set; }

		public RemoteCommandKind Kind { get; set; }
	}
}
