using GarsaviaSharedCode.Models.EntitySearch;

namespace GarsaviaSharedCode.Abstract.EntitySearch
{
	/// <summary>
	/// Finds users in Active Directory.
	/// </summary>
	public interface IEntityFinder
	{
		bool DoesUserExist(string nativeGuid);

		/// <summary>
		/// Finds a user by name; null if there is none.
		/// </summary>
		ActiveDirectoryUser LookupUser(string name, bool useCache);
	}
}
