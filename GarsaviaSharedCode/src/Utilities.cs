using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using Microsoft.Win32;
using NLog;
using NLog.Config;

using GarsaviaSharedCode.Constants;

namespace GarsaviaSharedCode
{
	/// <summary>
	/// Small helpers shared by every part.
	/// </summary>
	public static partial class Utilities
	{
		/// <summary>
		/// Full path of the assembly's file where it is installed (not a shadow copy).
		/// </summary>
		public static string GetAssemblyFileLocation(Assembly assembly)
		{
			return new Uri(assembly.CodeBase).LocalPath;
		}

		/// <summary>
		/// Loads the NLog config named by the registry value under HKLM\regKey, else the default
		/// config file (the debug one when a debugger is attached) in dir.
		/// Returns false when the file is missing or does not load.
		/// </summary>
		public static bool InitializeLogging(string dir, string product, string regKey, string regValue, string cfg, string debugCfg)
		{
			string file = null;
			try
			{
				using (var key = Registry.LocalMachine.OpenSubKey(regKey.TrimEnd('\\')))
				{
					file = key?.GetValue(regValue) as string;
				}
				if (string.IsNullOrWhiteSpace(file))
				{
					file = Debugger.IsAttached ? debugCfg : cfg;
				}
				file = Path.Combine(dir, file);
				if (!File.Exists(file))
				{
					Console.Error.WriteLine("Logging config file not found: " + file);
					return false;
				}

				var config = new XmlLoggingConfiguration(file);
				config.Variables["product"] = product;
				config.Variables["logsFolder"] = LocalStorage.LogsFolder;
				LogManager.Configuration = config;
				return true;
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("Unable to load logging config " + file + ": " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Lifts the default limit of two concurrent connections per host.
		/// </summary>
		public static void IncreaseMaxConcurrentConnections()
		{
			ServicePointManager.DefaultConnectionLimit = 100;
		}
	}
}
