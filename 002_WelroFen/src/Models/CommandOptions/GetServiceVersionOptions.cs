/*
 * Declares the option-free GetServiceVersion verb; its handler targets the service port.
 */
using CommandLine;

using WelroFen.Abstract;

namespace WelroFen.Models.CommandOptions
{
    [Verb("GetServiceVersion", HelpText = "Get service entry assembly version.")]
    public class GetServiceVersionOptions : ICommandOptions
    {
        
    }
}
