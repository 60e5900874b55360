using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.E2E;
using GarsaviaSharedCode.Models.E2E;
using Newtonsoft.Json;
using System;

using WelroFen.Models.CommandOptions;

namespace WelroFen.Concrete.Commands
{
	/// <summary>
	/// Execute the GetConsoleVersion command.
	/// </summary>
	public class GetConsoleVersionCommand : CommandBase
	{
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public GetConsoleVersionCommand(IE2EClient client, IMachinePersistentSettings machSettings, IFileOperations fileOps) : base(client, machSettings, fileOps) { }

        /// <summary>
        /// The type of the command options instance this command expects.
        /// </summary>
        public override Type OptionsType => typeof(GetConsoleVersionOptions);

        /// <summary>
        /// Executes the command using the provided options.
        /// </summary>
        public override int Execute(object options)
		{
			// Version request routed to the console, since GetVersion precedes GetServiceVersion
			// in the enum. There are no extra arguments, so no mapping action is passed.
			return ExecuteCommand(
				(GetConsoleVersionOptions)options,
				(o) => E2ERequestCommand.GetVersion);
		}
    }
}
