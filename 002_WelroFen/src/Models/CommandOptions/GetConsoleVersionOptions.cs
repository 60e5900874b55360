/*
 * Declares the GetConsoleVersion verb, which takes no options and adds no request arguments.
 */
using CommandLine;

using WelroFen.Abstract;

namespace WelroFen.Models.CommandOptions
{
    [Verb("GetConsoleVersion", HelpText = "Get console entry assembly version.")]
    public class GetConsoleVersionOptions : ICommandOptions
    {

    }
}
