namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// Name lookups.
	/// </summary>
	public interface IDns
	{
		/// <summary>
		/// The host name of this machine.
		/// </summary>
		string GetLocalHostName();
	}
}
