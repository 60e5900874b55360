using System;
using System.IO;
using Xunit;

// One test at a time: the tests share the process's environment, registry and message loop.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Security.Tests
{
	/// <summary>
	/// The test run's own folder. Mono keeps HKLM under MONO_REGISTRY_PATH; it is set here, before the first
	/// registry access, so no test reads or writes the machine's settings.
	/// </summary>
	internal static class TestRun
	{
		public static readonly string Folder = Path.Combine(Path.GetTempPath(), "security-tests-" + Guid.NewGuid().ToString("N"));

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Initialize()
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "registry"));
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => { try { Directory.Delete(Folder, true); } catch (IOException) { } };
		}
	}
}
