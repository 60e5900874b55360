namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// Arguments of a daemon run that was asked for out of schedule.
	/// </summary>
	public class DaemonExecuteImmediateArgs
	{
	}
}
