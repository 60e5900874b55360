using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode
{
	public static partial class Utilities
	{
		/// <summary>
		/// The text re-encoded from UTF-16 to UTF-8 and read back.
		/// </summary>
		public static string UnicodeToUtf8(string text)
		{
			if (text == null)
			{
				return null;
			}

			byte[] utf8 = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, Encoding.Unicode.GetBytes(text));
			return Encoding.UTF8.GetString(utf8);
		}

		/// <summary>
		/// Waits the timeout out unless the token is cancelled first. True if it was cancelled.
		/// </summary>
		public static bool TryWaitForCancel(CancellationToken cancelToken, TimeSpan timeout)
		{
			return cancelToken.WaitHandle.WaitOne(timeout);
		}

		public static string GetAssemblyFileVersion(Assembly assembly)
		{
			return assembly.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version ?? assembly.GetName().Version.ToString();
		}

		public static string GetOsVersionString()
		{
			return Environment.OSVersion.VersionString;
		}

		/// <summary>
		/// When the program was installed: the creation time of its files; null if unknown.
		/// </summary>
		public static DateTime? GetApplicationInstallDate()
		{
			try
			{
				Assembly assembly = Assembly.GetEntryAssembly() ?? typeof(Utilities).Assembly;
				return File.GetCreationTimeUtc(GetAssemblyFileLocation(assembly));
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Facts about this machine as "systeminfo" lists them ("OS Name", "OS Version", "OS Configuration",
		/// "Domain" …), each key with its lines. Off Windows, where there is no systeminfo, the same keys
		/// come from /etc/os-release and uname. Empty when nothing could be read.
		/// </summary>
		public static Dictionary<string, IReadOnlyList<string>> LoadSystemInfo(IExternalProcessRunner runner, ILoggerService logger)
		{
			string Run(string fileName, string arguments)
			{
				try
				{
					runner.Run(fileName, arguments, out string output);
					return output;
				}
				catch (Exception e)
				{
					logger.Error(LogEventCategory.Telemetry, LogEventFunctionalArea.TelemetryReporting, e, $"Unable to run {fileName} for the system information.");
					return null;
				}
			}

			var text = new StringBuilder();
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				text.Append(Run("systeminfo", "/FO LIST"));
			}
			else
			{
				var osRelease = ParseLines(Run("cat", "/etc/os-release"), '=');
				text.AppendLine("OS Name: " + GetFirst(osRelease, "PRETTY_NAME")?.Trim('"'));
				text.AppendLine("OS Version: " + GetFirst(osRelease, "VERSION_ID")?.Trim('"'));
				text.AppendLine("OS Configuration: " + Run("uname", "-a")?.Trim());
				text.AppendLine("Domain: " + Run("hostname", "-d")?.Trim());
			}

			var result = new Dictionary<string, IReadOnlyList<string>>();
			foreach (KeyValuePair<string, List<string>> pair in ParseLines(text.ToString(), ':'))
			{
				if (pair.Value.Count > 0)
				{
					result[pair.Key] = pair.Value;
				}
			}

			return result;
		}

		/// <summary>
		/// "Key: value" lines; an indented line adds a value to the key above it. Blank values are left out.
		/// </summary>
		private static Dictionary<string, List<string>> ParseLines(string text, char separator)
		{
			var result = new Dictionary<string, List<string>>();
			List<string> current = null;
			foreach (string line in (text ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int index = line.IndexOf(separator);
				if ((char.IsWhiteSpace(line[0]) || index < 0) && current != null)
				{
					current.Add(line.Trim());
				}
				else if (index > 0)
				{
					current = new List<string>();
					result[line.Substring(0, index).Trim()] = current;
					string value = line.Substring(index + 1).Trim();
					if (value.Length > 0)
					{
						current.Add(value);
					}
				}
			}

			return result;
		}

		private static string GetFirst(Dictionary<string, List<string>> values, string key)
		{
			return values.TryGetValue(key, out List<string> list) && list.Count > 0 ? list[0] : null;
		}
	}
}
