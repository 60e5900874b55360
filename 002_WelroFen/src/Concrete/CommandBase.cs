using WelroFen.Abstract;

using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.E2E;
using GarsaviaSharedCode.Models.E2E;
using Newtonsoft.Json;
using System;

namespace WelroFen.Concrete
{
	/// <summary>
	/// Base for all handlers: builds the request, sends it through temp files and prints the
	/// response.
	/// </summary>
	public abstract class CommandBase : ICommandHandler
	{
		private readonly IE2EClient client;
		private readonly IMachinePersistentSettings machSettings;
		private readonly IFileOperations fileOps;

		/// <summary>
		/// Default constructor.
		/// </summary>
		protected CommandBase(IE2EClient client, IMachinePersistentSettings machSettings, IFileOperations fileOps)
		{
			this.client = client;
			this.machSettings = machSettings;
			this.fileOps = fileOps;
		}

		/// <summary>
		/// The type of the command options object that will be passed to execute.
		/// </summary>
		public abstract Type OptionsType { get; }

		/// <summary>
		/// Execute the command with the options of the type returned by OptionsType.
		/// </summary>
		public abstract int Execute(object options);

		/// <summary>
		/// Create file containing json for the command.
		/// Execute command.
		/// Deserialize the response.
		/// Print the data of the response.
		/// Delete the temporary files.
		/// </summary>
		protected int ExecuteCommand<TOptions>(TOptions opts, Func<TOptions, E2ERequestCommand> getCommandFunc, Action<TOptions, E2ERequest> mapArgsAction = null)
		{
			try
			{
				// A port of zero or less means not configured, and ExecuteRequest then refuses to
				// send.
				int consolePort = (int)machSettings.E2EConsolePort;
				int servicePort = (int)machSettings.E2EServicePort;

				// Both temp files are created before the inner try, so the finally deletes them
				// only once both exist.
				string commandContentTmpFile = fileOps.CreateTempFile();
				string responseContentTmpFile = fileOps.CreateTempFile();

				try
				{
					E2ERequest cmd = new E2ERequest()
					{
						Id = Guid.NewGuid().ToString("N"),
						Command = getCommandFunc(opts),
					};

					// Do any extra processing
					if (mapArgsAction != null)
					{
						// Runs after Command is set and before serialization, so argument changes
						// reach the written file.
						mapArgsAction(opts, cmd);
					}

					// Write content of command to be sent.
					fileOps.WriteAllText(
						commandContentTmpFile,
						JsonConvert.SerializeObject(cmd));

					if (ExecuteRequest(consolePort, servicePort, cmd.Command, commandContentTmpFile, responseContentTmpFile))
					{
						// Deserialize response
						var response = JsonConvert.DeserializeObject<E2EResponse>(
							fileOps.ReadAllText(responseContentTmpFile));

						// Print results
						string toWrite = response?.Data?.ToString();
						// Data takes precedence; Error prints only when Data is null, and "No
						// response" when both are absent.
						if (toWrite == null) toWrite = response?.Error ?? "No response";
						Console.WriteLine(toWrite);
					}
					else
					{
						// The finally block still deletes the temp files before this return.
						return 1;
					}


				}
				finally
				{
					fileOps.DeleteFile(commandContentTmpFile);
					fileOps.DeleteFile(responseContentTmpFile);
				}
				return 0;
			}
			catch(Exception ex)
			{
				// Any failure, including creating temp files or reading settings, prints and
				// returns 1 rather than throwing.
				Console.WriteLine(ex.ToString());
				return 1;
			}
		}

		private bool ExecuteRequest(int consolePort, int servicePort, E2ERequestCommand command, string inputFile, string outputFile)
		{
			// Relies on enum order: GetServiceVersion and every value after it go to the service,
			// everything before goes to the console. A new command's position in the enum decides
			// its target.
			if (command >= E2ERequestCommand.GetServiceVersion)
			{
				if (servicePort <= 0)
				{
					Console.WriteLine("FATAL: Garsavia Service is not configured for E2E automation. Set the E2EServicePort (DWORD) value in the registry.");
					return false;
				}

				// Always the loopback address, so only a local service is reached.
				client.Execute("127.0.0.1", servicePort, inputFile, outputFile);
			}
			else
			{
				if (consolePort <= 0)
				{
					Console.WriteLine("FATAL: Garsavia Console is not configured for E2E automation. Set the E2EConsolePort (DWORD) value in the registry.");
					return false;
				}

				client.Execute("127.0.0.1", consolePort, inputFile, outputFile);
			}

			return true;
		}
	}
}
