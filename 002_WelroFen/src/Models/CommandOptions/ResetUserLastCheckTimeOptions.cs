/*
 * Declares the ResetUserLastCheckTime verb; the handler turns its two target flags into one
 * request argument.
 */
using CommandLine;

using WelroFen.Abstract;

namespace WelroFen.Models.CommandOptions
{
    [Verb("ResetUserLastCheckTime", HelpText = "Reset the last CPP check time for one specific user, or all users. This will cause the user(s) to be checked on the next CPP cycle.")]
    public class ResetUserLastCheckTimeOptions : ICommandOptions
    {
        /// <summary>
        /// When true, the handler sends ALL and ignores User; with neither flag given, User stays
        /// empty and is still sent as USER.
        /// </summary>
        [Option('a', "all", Default = false, SetName = "ResetUserLastCheckTimeTarget", HelpText = "Reset all users.")]
        public bool All { get; set; }
        [Option('u', "user", Default = "", SetName = "ResetUserLastCheckTimeTarget", HelpText = "sAMAccountName of the user to reset.")]
        public string User { get; set; }
    }
}
