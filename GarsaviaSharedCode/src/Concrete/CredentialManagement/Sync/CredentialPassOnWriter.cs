using System;
using System.Collections.Generic;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Concrete.CredentialManagement.Sync
{
	/// <summary>
	/// Writes credential records for other servers into their containers. The NT hash is left out: it
	/// does not go into the directory, and the receiving server reads it from the directory itself.
	/// </summary>
	public abstract class CredentialPassOnWriter
	{
		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly IMachinePersistentSettings machineSettings;

		protected CredentialPassOnWriter(IAdDataAccessProvider adDataAccessProvider, IMachinePersistentSettings machineSettings)
		{
			this.adDataAccessProvider = adDataAccessProvider;
			this.machineSettings = machineSettings;
		}

		/// <summary>
		/// Writes the records below the container that containerOf names for each server but this one.
		/// Returns the number of records written.
		/// </summary>
		protected int WriteForServers(IEnumerable<ActiveDirectoryUserCredentials> credentials, IReadOnlyList<GarsaviaAdServerInfo> servers, Func<string, AdContainerId> containerOf)
		{
			int written = 0;
			foreach (var server in servers)
			{
				string machineId = server?.Server?.MachineId;
				if (string.IsNullOrWhiteSpace(machineId) || string.Equals(machineId, machineSettings.MachineId, StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				string containerDn = containerOf(machineId).DistinguishedName.ToString();
				foreach (var item in credentials)
				{
					var record = new ActiveDirectoryUserCredentials { NativeGuid = item.NativeGuid, SamAccountName = item.SamAccountName, LastCheck = item.LastCheck };
					adDataAccessProvider.WriteUrlPayload($"CN={item.NativeGuid},{containerDn}", record);
					written++;
				}
			}
			return written;
		}
	}
}
