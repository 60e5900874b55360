using System;
using System.IO;

namespace GarsaviaSharedCode.Constants
{
	/// <summary>
	/// Where the product keeps its data on this machine.
	/// </summary>
	public static class LocalStorage
	{
		/// <summary>
		/// The product's key under HKLM.
		/// </summary>
		public const string CurrentRegistryRoot = @"SOFTWARE\WOW6432Node\Garsavia\Garsavia for Active Directory";

		/// <summary>
		/// The product's folder under the common application data folder.
		/// </summary>
		public static readonly string CommonDataFolder = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Garsavia", "Garsavia for Active Directory");

		/// <summary>
		/// Log files of every part.
		/// </summary>
		public static readonly string LogsFolder = Path.Combine(CommonDataFolder, "Logs");

		/// <summary>
		/// Local caches (report data).
		/// </summary>
		public static readonly string CacheFolder = Path.Combine(CommonDataFolder, "Cache");
	}
}
