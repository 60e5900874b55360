using System;
using System.Collections.Generic;
using System.Linq;

using WelroFen.Abstract;

namespace WelroFen.Concrete
{
	/// <summary>
	/// Takes options.
	/// Executes the command whose options type matches.
	/// </summary>
	public class CommandProcessor : ICommandProcessor
	{
		private readonly ICommandHandler[] commandHandlers;

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public CommandProcessor(IEnumerable<ICommandHandler> commandHandlers)
		{
			this.commandHandlers = commandHandlers.ToArray();
		}

		/// <summary>
		/// Takes options.
		/// Executes the command whose options type matches.
		/// </summary>
		public int ExecuteCommand(object options)
		{
			// Matched on assembly qualified name; the first match wins, and no match returns 2.
			return commandHandlers.FirstOrDefault(x => 
				string.Equals(x.OptionsType.AssemblyQualifiedName, options.GetType().AssemblyQualifiedName))?.Execute(options) ?? 2;
		}
    }
}
