namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// How often a job runs.
	/// </summary>
	public enum JobSchedule
	{
		Weekly,
	}
}
