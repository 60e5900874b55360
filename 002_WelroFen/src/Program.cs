/*
 * Entry point that sets up logging, builds the container, parses the arguments into one registered
 * verb and hands its options to the processor, whose result becomes the exit code.
 */
using System;
using System.IO;
using System.Reflection;
using Autofac;

using WelroFen.Abstract;
using CommandLine;

using GarsaviaSharedCode.Abstract.ActiveDirectory.Services;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework;

namespace WelroFen
{
	class Program
	{
		static int Main(string[] args)
		{
			// Setup Logging
			string executingDir = Path.GetDirectoryName(GarsaviaSharedCode.Utilities.GetAssemblyFileLocation(Assembly.GetExecutingAssembly()));
			// If logging cannot be set up, the run ends with exit code 1 before any container
			// exists.
			if (!GarsaviaSharedCode.Utilities.InitializeLogging(executingDir, "Garsavia for Active Directory", @"SOFTWARE\WOW6432Node\Garsavia\Garsavia for Active Directory\", "E2ECLILoggingConfigFile", "NLog.E2ECLI.config", "NLog.E2ECLI.Debug.config"))
			{
				return 1;
			}

			try
			{
				// Disposing the container at the end also disposes the singleton parser.
				using (var container = ContainerRegistration.RegisterServices())
				{
					// Raise the limit of concurrent connections.
					GarsaviaSharedCode.Utilities.IncreaseMaxConcurrentConnections();

					var cmdLineParser = container.Resolve<ICommandLineParser>();
					var processor = container.Resolve<ICommandProcessor>();
					var parsed = cmdLineParser.Parse(args);

					var opt = parsed as Parsed<object>;
					if (opt != null)
					{
						return processor.ExecuteCommand(opt.Value);
					}
					else
					{
						var notParsed = parsed as NotParsed<object>;
						if(notParsed != null)
						{
							Console.WriteLine("Parsing errors:");
							foreach (var error in notParsed.Errors)
							{
								// Prints only each error's kind, such as a help request, not a
								// message; help text itself goes to standard error.
								Console.WriteLine(error.Tag.ToString());
							}

							return 3;
						}
						else
						{
							Console.WriteLine("Towelie says I have no idea whats going on.");
							return 4;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
				// Any exception, including one from building the container, is printed, logged as
				// fatal and mapped to exit code 100.
				var logger = new LoggerService(new DateTimeProvider());
				logger.Fatal(ex, "Service registration / critical error: " + ex.Message);
				return 100;
			}
		}
	}
}
