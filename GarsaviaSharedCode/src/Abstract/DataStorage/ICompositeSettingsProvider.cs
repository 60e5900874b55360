using System.Collections.Generic;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace GarsaviaSharedCode.Abstract.DataStorage
{
	/// <summary>
	/// Loads and saves the shared settings (kept in Active Directory) together with the local ones.
	/// </summary>
	public interface ICompositeSettingsProvider
	{
		/// <summary>
		/// DNS name of the domain the settings belong to.
		/// </summary>
		string CurrentDomainDnsName { get; }

		/// <param name="ignoreCache">True to read the stored settings again.</param>
		GarsaviaForAdCompositeSettings Load(bool ignoreCache = false);

		/// <summary>
		/// Saves the settings. Throws IncompatibleVersionException when newer servers own them.
		/// </summary>
		void Save(GarsaviaForAdCompositeSettings settings);

		/// <summary>
		/// True if this machine may save the settings; otherwise the reasons are added to errors.
		/// </summary>
		bool CanSave(List<string> errors = null);

		/// <summary>
		/// The server records of the domain.
		/// </summary>
		IEnumerable<GarsaviaAdServer> GetServerContainers(bool includeOfflineServers, bool includeThisServer, bool includeOlderVersions);

		GarsaviaAdCurrentDelegate LoadCurrentDelegateData();
	}
}
