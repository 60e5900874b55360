using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.E2E;
using GarsaviaSharedCode.Models.E2E;
using System;

using WelroFen.Models.CommandOptions;

namespace WelroFen.Concrete.Commands
{
    /// <summary>
    /// Execute the ResetUserLastCheckTime command.
    /// Maps the options into the request arguments.
    /// </summary>
    public class ResetUserLastCheckTimeCommand : CommandBase
    {
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public ResetUserLastCheckTimeCommand(IE2EClient client, IMachinePersistentSettings machSettings, IFileOperations fileOps) : base(client, machSettings, fileOps) { }

        /// <summary>
        /// The type of the command options instance this command expects.
        /// </summary>
        public override Type OptionsType => typeof(ResetUserLastCheckTimeOptions);

        /// <summary>
        /// Executes the command using the provided options.
        /// </summary>
        public override int Execute(object options)
        {
            return ExecuteCommand(
                (ResetUserLastCheckTimeOptions)options,
                (opts) => E2ERequestCommand.ResetUserLastCPPCheckTime,
                (opts, cmd) =>
                {
                    // When All is set, only the ALL argument is sent and User is ignored.
                    // Otherwise USER is sent as given, which is an empty string when --user is
                    // left out.
                    if (opts.All)
                    {
                        cmd.Arguments.Add("ALL", true);
                    }
                    else
                    {
                        // Sent even if empty; the receiving side decides what an empty user name
                        // means.
                        cmd.Arguments.Add("USER", opts.User);
                    }
                });
        }
    }
}
