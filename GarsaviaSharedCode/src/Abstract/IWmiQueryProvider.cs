namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Runs WMI queries about this machine.
	/// </summary>
	public interface IWmiQueryProvider
	{
	}
}
