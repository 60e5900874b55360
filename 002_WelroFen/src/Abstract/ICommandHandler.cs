using System;

namespace WelroFen.Abstract
{
	/// <summary>
	/// Execute a command.
	/// </summary>
	public interface ICommandHandler
	{
        /// <summary>
        /// The type of the command options instance this command expects.
        /// </summary>
        Type OptionsType { get; }

		/// <summary>
		/// Executes the command using the provided options.
		/// </summary>
		int Execute(object options);
	}
}
