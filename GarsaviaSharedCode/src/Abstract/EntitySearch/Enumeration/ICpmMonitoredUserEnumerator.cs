namespace GarsaviaSharedCode.Abstract.EntitySearch.Enumeration
{
	/// <summary>
	/// Enumerates the users under credential monitoring.
	/// </summary>
	public interface ICpmMonitoredUserEnumerator
	{
	}
}
