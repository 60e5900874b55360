using System;

using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;

namespace GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory.Settings
{
	/// <summary>
	/// The shared part of the composite settings, for code that only reads them. Settings are kept for
	/// the machine's own domain only.
	/// </summary>
	public class ReadOnlySharedSettingsProvider : IReadOnlySharedSettingsProvider
	{
		private readonly ICompositeSettingsProvider compositeSettingsProvider;

		public ReadOnlySharedSettingsProvider(ICompositeSettingsProvider compositeSettingsProvider)
		{
			this.compositeSettingsProvider = compositeSettingsProvider;
		}

		/// <summary>
		/// A null domain means the machine's own domain. Any other domain is refused.
		/// </summary>
		public GarsaviaForAdSharedSettings Load(string domainDnsName = null) => LoadFor(domainDnsName, false);

		/// <summary>
		/// Skips the cache. The domain must still be the current one.
		/// </summary>
		public GarsaviaForAdSharedSettings LoadForDomainWithoutCache(string domainDnsName) => LoadFor(domainDnsName, true);

		public GarsaviaAdCurrentDelegate LoadCurrentDelegateData() => compositeSettingsProvider.LoadCurrentDelegateData();

		private GarsaviaForAdSharedSettings LoadFor(string domainDnsName, bool ignoreCache)
		{
			// The name is compared without case. A foreign domain throws, so it can never be
			// answered with the current domain's settings.
			if (domainDnsName != null && !string.Equals(domainDnsName, compositeSettingsProvider.CurrentDomainDnsName, StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException($"No settings are kept for the domain {domainDnsName}.", nameof(domainDnsName));
			}

			return compositeSettingsProvider.Load(ignoreCache).SharedSettings;
		}
	}
}
