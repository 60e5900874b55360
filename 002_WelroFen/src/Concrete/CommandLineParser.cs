using System;
using System.Collections.Generic;
using System.Linq;

using WelroFen.Abstract;
using CommandLine;

namespace WelroFen.Concrete
{
    /// <summary>
    /// Parses command line arguments into the registered command options types.
    /// </summary>
    public class CommandLineParser : ICommandLineParser
	{
		private readonly ICommandOptions[] commandOptions;
		private Parser innerParser;

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public CommandLineParser(IEnumerable<ICommandOptions> commandOptions)
		{
			// The options instances serve only to supply their types to the parser.
			this.commandOptions = commandOptions.ToArray();
		}

		/// <summary>
		/// Wrapper for the CommandLine.Parser.ParseArguments method.
		/// Used to parse arguments into verb types and varbs,
		/// using the types of the registered command options.
		/// </summary>
		public ParserResult<object> Parse(string[] args)
		{
			EnsureParserCreated();
			return innerParser.ParseArguments(
				args, 
				commandOptions.Select(x => x.GetType()).ToArray());
		}

        /// <summary>
        /// Wrapper for the Dispose method of the CommandLine.Parser.
        /// </summary>
        public void Dispose()
		{
			if(innerParser != null)
			{
				innerParser.Dispose();
				innerParser = null;
			}
		}

		/// <summary>
		/// Created lazily and created again after Dispose.
		/// </summary>
		private void EnsureParserCreated()
		{
			if(innerParser == null)
			{
				innerParser = new Parser(config =>
				{
					config.AutoVersion = false;
					config.AutoHelp = true;
					// Verbs and option names match regardless of case, e.g. "getconsoleversion"
					// works.
					config.CaseSensitive = false;
					config.CaseInsensitiveEnumValues = true;
					config.HelpWriter = Console.Error;
				});
			}
		}
	}
}
