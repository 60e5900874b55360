/*
 * States of a user report cache update, with Idle as the default zero value.
 */
namespace ZalroLia.Models.Reporting
{
	public enum UserReportCacheState
	{
		Idle,
		Updating,
		Cancelled,
		Completed,
		Faulted
	}
}
