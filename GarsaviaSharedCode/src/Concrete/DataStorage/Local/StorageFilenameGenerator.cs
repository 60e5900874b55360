using System.IO;
using System.Text.RegularExpressions;
using GarsaviaSharedCode.Abstract.DataStorage.Local;

namespace GarsaviaSharedCode.Concrete.DataStorage.Local
{
	/// <summary>
	/// A record's file is named by the user's native GUID: &lt;guid&gt;.cred.
	/// </summary>
	public class StorageFilenameGenerator : IStorageFilenameGenerator
	{
		private const string Extension = ".cred";
		private static readonly Regex NativeGuidPattern = new Regex("^[0-9a-fA-F]{32}$");

		/// <summary>
		/// Lowercased so a GUID given in any case maps to a single file.
		/// </summary>
		public string GetFilename(string nativeGuid) => nativeGuid.ToLowerInvariant() + Extension;

		/// <summary>
		/// Drops any folder part and a ".cred" ending in any case, and gives the GUID in lowercase.
		/// A null name, or anything that is not 32 hex digits, gives null.
		/// </summary>
		public string GetNativeGuidFromFilename(string filename)
		{
			string name = Path.GetFileName(filename ?? "");
			if (name.EndsWith(Extension, System.StringComparison.OrdinalIgnoreCase))
			{
				name = name.Substring(0, name.Length - Extension.Length);
			}
			return NativeGuidPattern.IsMatch(name) ? name.ToLowerInvariant() : null;
		}
	}
}
