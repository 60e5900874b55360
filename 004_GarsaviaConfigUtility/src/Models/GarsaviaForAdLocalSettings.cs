using Newtonsoft.Json;

namespace Garsavia.Config.Utility.Models
{
    /// <summary>
    /// JSON shape shared with the service. This tool rewrites the whole object, so every property
    /// must round-trip or it is lost on save.
    /// </summary>
    public class GarsaviaForAdLocalSettings
    {
        /// <summary>
        /// Outbound proxy used by the service. An empty ServerHost means no proxy is set.
        /// </summary>
        public class GarsaviaForAdProxySettings
        {
            public string ServerHost { get; set; }

            public int ServerPort { get; set; }

            public string Username { get; set; }

            public string Password { get; set; }

            /// <summary>
            /// Non-null defaults so that a freshly created object serializes with empty strings
            /// rather than nulls. Deserializing stored nulls still leaves nulls.
            /// </summary>
            public GarsaviaForAdProxySettings()
            {
                // Set some defaults a null string might cause weird problems
                ServerHost = string.Empty;
                ServerPort = 8080;
                Username = string.Empty;
                Password = string.Empty;
            }
        }

        /// <summary>
        /// Counters kept by the service. This tool only carries them through unchanged.
        /// </summary>
        public class GarsaviaForAdUsageStats
        {
            /// <summary>
            /// Total number of passwords successfully processed
            /// </summary>
            public int TotalChecks { get; set; }

            /// <summary>
            /// Total number of passwords successfully processed and found to be weak passwords that need to be changed
            /// </summary>
            public int TotalMatches { get; set; }

            /// <summary>
            /// Total number of weak password matches, local or CMP, exact or fuzzy
            /// </summary>
            public int FuzzyMatches { get; set; }

            /// <summary>
            /// Total number of local file matches
            /// </summary>
            public int LocalDictionaryMatches { get; set; }

            /// <summary>
            /// Total number of passwords that are similar to a common/breached password
            /// </summary>
            public int SimilarityMatches { get; set; }

            /// <summary>
            /// Total number of passwords that have the same root as a common password
            /// Example: "Password123" might be in our dictionary, but "Password1234" would be caught by this method even if the other does not appear in our dictionary
            /// </summary>
            public int RootPasswordMatches { get; set; }

            /// <summary>
            /// Total number of matches because the password is also the password's owner's display name
            /// </summary>
            public int DisplayNameMatches { get; set; }

            /// <summary>
            /// Total number of matches because the password is also the password's owner's login name
            /// </summary>
            public int LoginNameMatches { get; set; }

            /// <summary>
            /// Total number of matches because the password is also the password's account's associated email address
            /// </summary>
            public int EmailMatches { get; set; }

            /// <summary>
            /// Total number of bad Garsavia credentials match attempts, i.e. query password to/from CMP is invalid because the Garsavia API key and/or secret is invalid
            /// </summary>
            public int CredentialMatches { get; set; }

            /// <summary>
            /// Total number of repeating characters found in the account's password
            /// </summary>
            public int RepeatingCharactersMatches { get; set; }
        }

        /// <summary>
        /// The JSON name "cpmUsage" differs from the property name, so renaming the property must
        /// keep this attribute or stored counters stop loading.
        /// </summary>
        [JsonProperty(PropertyName = "cpmUsage")]
        public GarsaviaForAdUsageStats CmpUsage { get; set; }

        public GarsaviaForAdUsageStats PasswordChangeUsage { get; set; }

        public GarsaviaForAdProxySettings ProxySettings { get; set; }

        /// <summary>
        /// Every nested object is created here so callers can set ProxySettings fields without null
        /// checks, even when nothing has been stored yet.
        /// </summary>
        public GarsaviaForAdLocalSettings()
        {
            // Initialize the stats and settings objects
            ProxySettings = new GarsaviaForAdProxySettings();
            CmpUsage = new GarsaviaForAdUsageStats();
            PasswordChangeUsage = new GarsaviaForAdUsageStats();
        }
    }
}
