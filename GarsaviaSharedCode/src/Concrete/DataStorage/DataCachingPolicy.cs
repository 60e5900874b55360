using System;

namespace GarsaviaSharedCode.Concrete.DataStorage
{
	/// <summary>
	/// How long data read from the directory may be reused. Programs override it (the console reads every time).
	/// </summary>
	public class DataCachingPolicy
	{
		/// <summary>
		/// Lifetime of the shared settings read from Active Directory.
		/// </summary>
		public virtual TimeSpan ReadGarsaviaSettingsFromAd => TimeSpan.FromSeconds(30);
	}
}
