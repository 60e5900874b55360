using System;
using CommandLine;

namespace WelroFen.Abstract
{
	/// <summary>
	/// Parse command line arguments into verbs and vars.
	/// </summary>
	public interface ICommandLineParser : IDisposable
	{
		/// <summary>
		/// Wrapper for the CommandLine.Parser.ParseArguments method.
		/// </summary>
		ParserResult<object> Parse(string[] args);
	}
}
