using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autofac;

using ZalroLia.Concrete.E2E;

using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.E2E;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework;
using GarsaviaSharedCode.Models.E2E;

namespace ZalroLia
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			// Setup Logging
			string executingDir = Path.GetDirectoryName(GarsaviaSharedCode.Utilities.GetAssemblyFileLocation(Assembly.GetExecutingAssembly()));
			// Nothing runs when logging cannot be set up.
			if (!GarsaviaSharedCode.Utilities.InitializeLogging(executingDir, "Garsavia for Active Directory", @"SOFTWARE\WOW6432Node\Garsavia\Garsavia for Active Directory\", "ConsoleLoggingConfigFile", "NLog.Console.config", "NLog.Console.Debug.config"))
			{
				return;
			}
			// The log verbosity chosen on General Settings.
			GarsaviaSharedCode.Utilities.ApplyLogVerbosity(GarsaviaSharedCode.Utilities.ReadLogVerbosity());

			try
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);

				using (var container = ContainerRegistration.RegisterServices())
				{
					// Raise the limit of concurrent connections.
					GarsaviaSharedCode.Utilities.IncreaseMaxConcurrentConnections();

					// The test listener answers the CLI while the window is open, when its port is set.
					var port = container.Resolve<IMachinePersistentSettings>().E2EConsolePort;
					var listener = port > 0 ? container.Resolve<IE2ERequestListener>() : null;
					listener?.Start((int)port, new Dictionary<E2ERequestCommand, IE2ERequestProcessor> { { E2ERequestCommand.GetVersion, container.Resolve<E2ERequestProcessorGetVersion>() } });
					try
					{
						Application.Run(container.Resolve<MainForm>());
					}
					finally
					{
						listener?.Stop();
					}
				}
			}
			catch (Exception ex)
			{
				var logger = new LoggerService(new DateTimeProvider());
				logger.Fatal(ex, "Console registration / critical error: " + ex.Message);
				MessageBox.Show("Garsavia for Active Directory encountered a critical error and must close. Details: " + ex.Message, "Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
