using System;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode
{
	public static partial class Utilities
	{
		/// <summary>
		/// A server whose last heartbeat is older than this is taken to be offline.
		/// </summary>
		private static readonly TimeSpan ServerOfflineAfter = TimeSpan.FromHours(1);

		/// <summary>
		/// Shortest and longest password length the console accepts.
		/// </summary>
		private const int MinPasswordLength = 1, MaxPasswordLength = 256;

		/// <summary>
		/// True when the last heartbeat is older than ServerOfflineAfter; hours is its age.
		/// </summary>
		public static bool IsServerOffline(DateTime nowUtc, DateTime lastHeartbeatUtc, out double hours)
		{
			hours = (nowUtc - lastHeartbeatUtc).TotalHours;
			return nowUtc - lastHeartbeatUtc > ServerOfflineAfter;
		}

		/// <summary>
		/// The account this process runs as (DOMAIN\name), for audit entries.
		/// </summary>
		public static string GetCurrentProcessUsername(ILoggerService logger)
		{
			try
			{
				using (var identity = WindowsIdentity.GetCurrent())
				{
					return identity.Name;
				}
			}
			catch (Exception ex)
			{
				logger.Error(LogEventCategory.System, LogEventFunctionalArea.Settings, ex, "Unable to read the current Windows identity: " + ex.Message);
				return Environment.UserDomainName + "\\" + Environment.UserName;
			}
		}

		/// <summary>
		/// Logs the product, OS and runtime versions. The runner, file and registry services are
		/// taken from the caller but not needed for this.
		/// </summary>
		public static void DumpVersion(IExternalProcessRunner runner, ILoggerService logger, IFileOperations fileOperations, IRegistryOperations registryOperations)
		{
			try
			{
				var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
				var fileVersion = FileVersionInfo.GetVersionInfo(GetAssemblyFileLocation(assembly)).FileVersion;
				logger.Info(LogEventCategory.Startup, LogEventFunctionalArea.Settings,
					$"{assembly.GetName().Name} version {fileVersion}; OS {Environment.OSVersion}; CLR {Environment.Version}; {(Environment.Is64BitProcess ? "64" : "32")}-bit process");
			}
			catch (Exception ex)
			{
				logger.Warn(LogEventCategory.Startup, LogEventFunctionalArea.Settings, "Unable to read version information: " + ex.Message);
			}
		}

		/// <summary>
		/// The length brought into the range the console accepts.
		/// </summary>
		public static int SanitizePasswordLength(int length)
		{
			return Math.Max(MinPasswordLength, Math.Min(MaxPasswordLength, length));
		}
	}
}
