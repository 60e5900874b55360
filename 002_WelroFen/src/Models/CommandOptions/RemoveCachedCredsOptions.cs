/*
 * Declares the RemoveCachedCreds verb; the handler turns its flags into one request argument.
 */
using CommandLine;

using WelroFen.Abstract;

namespace WelroFen.Models.CommandOptions
{
    [Verb("RemoveCachedCreds", HelpText = "Remove cached credentials for one specific user, or all users.")]
    public class RemoveCachedCredsOptions : ICommandOptions
    {
        /// <summary>
        /// Both flags share one set, so they may be given together; All then wins and User is
        /// ignored.
        /// </summary>
        [Option('a', "all", Default = false, SetName = "RemoveCachedCredsTarget", HelpText = "Remove for all users.")]
        public bool All { get; set; }
        [Option('u', "user", Default ="", SetName = "RemoveCachedCredsTarget", HelpText = "sAMAccountName of the user to remove credentials for.")]
        public string User { get; set; }
    }
}
