namespace GarsaviaSharedCode.Abstract.EntitySearch.Enumeration
{
	/// <summary>
	/// Loads users from directory records.
	/// </summary>
	public interface IActiveDirectoryUserLoader
	{
	}
}
