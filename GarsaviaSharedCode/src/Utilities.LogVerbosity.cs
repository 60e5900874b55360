using Microsoft.Win32;
using NLog;
using GarsaviaSharedCode.Constants;
using GarsaviaSharedCode.Models.Logging;

namespace GarsaviaSharedCode
{
	public static partial class Utilities
	{
		private const string LogVerbosityValue = "LogVerbosity";

		/// <summary>
		/// The log verbosity chosen for this machine (a DWORD under the product key); Normal when none was chosen.
		/// </summary>
		public static LogVerbosity ReadLogVerbosity()
		{
			using (var key = Registry.LocalMachine.OpenSubKey(LocalStorage.CurrentRegistryRoot))
			{
				return key?.GetValue(LogVerbosityValue) is int value && value >= (int)LogVerbosity.Minimal && value <= (int)LogVerbosity.Diagnostic ? (LogVerbosity)value : LogVerbosity.Normal;
			}
		}

		/// <summary>
		/// Stores the verbosity for this machine and sets this process's log rules to it:
		/// Minimal logs warnings and worse, Normal information, Diagnostic everything.
		/// </summary>
		public static void ApplyLogVerbosity(LogVerbosity verbosity)
		{
			using (var key = Registry.LocalMachine.CreateSubKey(LocalStorage.CurrentRegistryRoot))
			{
				key.SetValue(LogVerbosityValue, (int)verbosity, RegistryValueKind.DWord);
			}

			var config = LogManager.Configuration;
			if (config == null)
			{
				return;
			}
			var minLevel = verbosity == LogVerbosity.Minimal ? LogLevel.Warn : verbosity == LogVerbosity.Normal ? LogLevel.Info : LogLevel.Trace;
			foreach (var rule in config.LoggingRules)
			{
				rule.SetLoggingLevels(minLevel, LogLevel.Fatal);
			}
			LogManager.ReconfigExistingLoggers();
		}
	}
}
