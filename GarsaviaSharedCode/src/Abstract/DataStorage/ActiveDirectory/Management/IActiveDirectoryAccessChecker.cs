namespace GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Management
{
	/// <summary>
	/// Checks that this server can read and write the product's data in Active Directory.
	/// </summary>
	public interface IActiveDirectoryAccessChecker
	{
		/// <summary>
		/// Returns the problem found, or null if there is none.
		/// </summary>
		string Check();
	}
}
