using GarsaviaSharedCode.Models.EntitySearch;
using GarsaviaSharedCode.Models.Ldap;

namespace GarsaviaSharedCode.Abstract.EntitySearch.Enumeration
{
	/// <summary>
	/// Loads users from directory records.
	/// </summary>
	public interface IActiveDirectoryUserLoader
	{
		/// <summary>
		/// The attributes a search must ask for so that Load can fill the user.
		/// </summary>
		string[] Attributes { get; }

		/// <summary>
		/// The user of the record; null when the record has no readable objectGUID.
		/// </summary>
		ActiveDirectoryUser Load(LdapDirectoryObject record);
	}
}
