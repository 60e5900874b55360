using System;
using System.IO;
using System.Reflection;
using System.ServiceProcess;

using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework;

namespace ObveRio
{
	class Program
	{
		static int Main(string[] args)
		{
			// Setup Logging
			string executingDir = Path.GetDirectoryName(GarsaviaSharedCode.Utilities.GetAssemblyFileLocation(Assembly.GetExecutingAssembly()));
			if (!GarsaviaSharedCode.Utilities.InitializeLogging(executingDir, "Garsavia for Active Directory", @"SOFTWARE\WOW6432Node\Garsavia\Garsavia for Active Directory\", "ServiceLoggingConfigFile", "NLog.Service.config", "NLog.Service.Debug.config"))
			{
				return 1;
			}
			// The log verbosity chosen on General Settings.
			GarsaviaSharedCode.Utilities.ApplyLogVerbosity(GarsaviaSharedCode.Utilities.ReadLogVerbosity());

			try
			{
				// Raise the limit of concurrent connections.
				GarsaviaSharedCode.Utilities.IncreaseMaxConcurrentConnections();

				// The service owns the container and disposes it with itself.
				ServiceBase.Run(new ObveRioService(ContainerRegistration.RegisterServices()));
				return 0;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
				var logger = new LoggerService(new DateTimeProvider());
				logger.Fatal(ex, "Service registration / critical error: " + ex.Message);
				return 100;
			}
		}
	}
}
