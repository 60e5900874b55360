using System;

using WelroFen.Models.CommandOptions;

using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.E2E;
using GarsaviaSharedCode.Models.E2E;

namespace WelroFen.Concrete.Commands
{
	/// <summary>
	/// Execute the GetServiceVersion command.
	/// </summary>
	public class GetServiceVersionCommand : CommandBase
    {
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public GetServiceVersionCommand(IE2EClient client, IMachinePersistentSettings machSettings, IFileOperations fileOps) : base(client, machSettings, fileOps) { }

        /// <summary>
        /// The type of the command options instance this command expects.
        /// </summary>
        public override Type OptionsType => typeof(GetServiceVersionOptions);

        /// <summary>
        /// Execute the command using the provided options.
        /// </summary>
        public override int Execute(object options)
		{
			// Request is sent to the service port because ExecuteRequest routes GetServiceVersion
			// and every later command value there. Options carry nothing, so no mapping action is
			// needed.
			return ExecuteCommand(
				(GetServiceVersionOptions)options,
				(o) => E2ERequestCommand.GetServiceVersion);
		}
    }
}
