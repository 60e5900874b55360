using System;

using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Abstract.DataStorage.Local.Settings
{
	/// <summary>
	/// Settings of this machine, kept as values under the product's HKLM key.
	/// </summary>
	public interface IMachinePersistentSettings
	{
		/// <summary>
		/// Test behaviours switched on for this machine.
		/// </summary>
		TestingModeFlags TestingMode { get; }

		/// <summary>
		/// Port of the service's local relay (0 when not set).
		/// </summary>
		uint ServicePort { get; }

		/// <summary>
		/// Port the console listens on for E2E requests (0 = off).
		/// </summary>
		uint E2EConsolePort { get; }

		/// <summary>
		/// Port the service listens on for E2E requests (0 = off).
		/// </summary>
		uint E2EServicePort { get; }

		/// <summary>
		/// Id of this machine, made and stored on first read.
		/// </summary>
		string MachineId { get; }

		/// <summary>
		/// DNS name of the domain this machine is a member of.
		/// </summary>
		string MemberDomain { get; }

		/// <summary>
		/// UTC time of the last password filter event handled.
		/// </summary>
		DateTime LastFilterEventTimestamp { get; set; }
	}
}
