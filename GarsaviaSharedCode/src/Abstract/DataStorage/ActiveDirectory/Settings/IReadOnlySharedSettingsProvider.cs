using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;

namespace GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings
{
	/// <summary>
	/// Reads the shared settings from Active Directory.
	/// </summary>
	public interface IReadOnlySharedSettingsProvider
	{
		/// <param name="domainDnsName">The domain; null for the current one.</param>
		GarsaviaForAdSharedSettings Load(string domainDnsName = null);

		GarsaviaForAdSharedSettings LoadForDomainWithoutCache(string domainDnsName);

		GarsaviaAdCurrentDelegate LoadCurrentDelegateData();
	}
}
