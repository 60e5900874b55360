using Autofac;
using System;
using System.IO;

namespace Security.Tests
{
	/// <summary>
	/// One part's container as its own ContainerRegistration builds it, over a fresh folder for the stand-ins'
	/// data (a copy of the sample directory, the API stand-in's files, the credential cache), named by the
	/// environment variables they read. Tests that set them share the "Registry and console" collection.
	/// </summary>
	public abstract class PartTestBase : IDisposable
	{
		private static readonly string[] Variables = { "GARSAVIA_DIRECTORY_FILE", "GARSAVIA_API_STANDIN_DIR", "GARSAVIA_CREDENTIAL_FOLDER" };
		protected const string ProductKey = GarsaviaSharedCode.Constants.LocalStorage.CurrentRegistryRoot;
		protected readonly string temp = Path.Combine(TestRun.Folder, Guid.NewGuid().ToString("N"));
		protected IContainer container;

		protected PartTestBase()
		{
			Directory.CreateDirectory(temp);
			Environment.SetEnvironmentVariable("GARSAVIA_DIRECTORY_FILE", Path.Combine(temp, "directory.json"));
			Environment.SetEnvironmentVariable("GARSAVIA_API_STANDIN_DIR", Path.Combine(temp, "api"));
			Environment.SetEnvironmentVariable("GARSAVIA_CREDENTIAL_FOLDER", Path.Combine(temp, "credentials"));
		}

		protected string Api(string name) => Path.Combine(temp, "api", name);

		public virtual void Dispose()
		{
			container?.Dispose();
			foreach (var name in Variables)
			{
				Environment.SetEnvironmentVariable(name, null);
			}
			Directory.Delete(temp, true);
		}
	}
}
