using System.Linq;

namespace GarsaviaSharedCode.Models.ActiveDirectory
{
	/// <summary>
	/// Conversions of attribute values read from the directory.
	/// </summary>
	public static class LdapValueExtensions
	{
		/// <summary>
		/// The native GUID of an objectGUID value: its 16 bytes as 32 lower-case hex digits; null for
		/// anything else.
		/// </summary>
		public static string AsNativeGuid(this object value)
		{
			return value is byte[] bytes && bytes.Length == 16 ? string.Concat(bytes.Select(b => b.ToString("x2"))) : null;
		}
	}
}
