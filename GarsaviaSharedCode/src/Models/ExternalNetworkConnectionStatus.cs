namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// Result of checking that the API hosts can be reached.
	/// </summary>
	public class ExternalNetworkConnectionStatus
	{
		public bool HadProblems { get; set; }
	}
}
