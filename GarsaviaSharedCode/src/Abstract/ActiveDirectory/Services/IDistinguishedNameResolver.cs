using GarsaviaSharedCode.Models.Ldap;

namespace GarsaviaSharedCode.Abstract.ActiveDirectory.Services
{
	/// <summary>
	/// Turns a name relative to the domain's default naming context into a full distinguished name.
	/// </summary>
	public interface IDistinguishedNameResolver
	{
		/// <summary>
		/// The full distinguished name of e.g. "CN=Garsavia,CN=Program Data".
		/// </summary>
		DistinguishedName Resolve(string relativeDn);
	}
}
