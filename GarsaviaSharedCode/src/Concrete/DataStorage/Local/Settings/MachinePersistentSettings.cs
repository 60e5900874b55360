using System;
using System.Globalization;
using System.Net.NetworkInformation;
using Microsoft.Win32;

using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Constants;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Concrete.DataStorage.Local.Settings
{
	/// <summary>
	/// Reads and writes the machine settings under HKLM\LocalStorage.CurrentRegistryRoot;
	/// the key is created on the first write. Every read goes to the registry.
	/// </summary>
	public class MachinePersistentSettings : IMachinePersistentSettings
	{
		public TestingModeFlags TestingMode => (TestingModeFlags)ReadDword("TestingMode");
		public uint ServicePort => ReadDword("ServicePort");
		public uint E2EConsolePort => ReadDword("E2EConsolePort");
		public uint E2EServicePort => ReadDword("E2EServicePort");

		public string MachineId
		{
			get
			{
				string id = Read("MachineId") as string;
				if (string.IsNullOrEmpty(id))
				{
					id = Guid.NewGuid().ToString();
					Write("MachineId", id, RegistryValueKind.String);
				}
				return id;
			}
		}

		/// <summary>
		/// The MemberDomain value, else the machine's DNS domain.
		/// </summary>
		public string MemberDomain => Read("MemberDomain") as string ?? IPGlobalProperties.GetIPGlobalProperties().DomainName;

		/// <summary>
		/// Kept as a round-trip ("o") UTC string; DateTime.MinValue when not set.
		/// </summary>
		public DateTime LastFilterEventTimestamp
		{
			get => Read("LastFilterEventTimestamp") is string s
				? DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
				: DateTime.MinValue;
			set => Write("LastFilterEventTimestamp", value.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture), RegistryValueKind.String);
		}

		private static uint ReadDword(string name)
		{
			return Read(name) is int value ? unchecked((uint)value) : 0;
		}

		private static object Read(string name)
		{
			using (var key = Registry.LocalMachine.OpenSubKey(LocalStorage.CurrentRegistryRoot))
			{
				return key?.GetValue(name);
			}
		}

		private static void Write(string name, object value, RegistryValueKind kind)
		{
			using (var key = Registry.LocalMachine.CreateSubKey(LocalStorage.CurrentRegistryRoot))
			{
				key.SetValue(name, value, kind);
			}
		}
	}
}
