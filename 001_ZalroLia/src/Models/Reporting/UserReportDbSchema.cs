/*
 * Holds the names used in the report cache's SQL: a schema version, the User table's column names,
 * the shared-password-group and metadata column names, and the table names. The SQL handlers
 * insert these strings straight into query text, so each value must match a real column in the
 * cache. Changing a value changes every query built from it.
 */
namespace ZalroLia.Models.Reporting
{
    public static class UserReportDbSchema
    {
        /// <summary>
        /// A const is copied into any assembly that references it at build time, so those
        /// assemblies must be rebuilt to see a change.
        /// </summary>
        public const long CurrentDbVersion = 4;

        /// <summary>
        /// These are static readonly rather than const, so referencing code reads them at run time;
        /// they cannot be used as switch case labels or attribute arguments.
        /// </summary>
        public static class UserColumnNames
        {
            public static readonly string NativeGuid = "NativeGuid";
            /// <summary>
            /// Also used as the parameter name in the username lookup, so its value must be a valid
            /// parameter identifier.
            /// </summary>
            public static readonly string Username = "Username";
            public static readonly string Email = "Email";
            public static readonly string FirstName = "FirstName";
            public static readonly string LastName = "LastName";
            public static readonly string EffectivePolicyName = "EffectivePolicyName";
            public static readonly string PasswordMonitorStatusText = "PasswordMonitorStatusText";
            public static readonly string CredentialMonitorStatusText = "CredentialMonitorStatusText";
            public static readonly string StatusText = "StatusText";
            /// <summary>
            /// Used as a sort column by both report handlers.
            /// </summary>
            public static readonly string IsPrivilegedAccount = "IsPrivilegedAccount";
            public static readonly string PwdGrouping = "PwdGrouping";
            /// <summary>
            /// Compared against 1 when counting rows whose password grouping could not be
            /// calculated.
            /// </summary>
            public static readonly string FailedToCalcPwdGrouping = "FailedToCalcPwdGrouping";
            public static readonly string CompromiseType = "CompromiseType";
            public static readonly string CompromisedOn = "CompromisedOn";
            public static readonly string RemediationPolicyNameAppliedText = "RemediationPolicyNameAppliedText";
            public static readonly string RemediationActionAppliedText = "RemediationActionAppliedText";
            public static readonly string RemediationActionStatusText = "RemediationActionStatusText";
            /// <summary>
            /// Each InReport column flags whether a row belongs to a given report; the handlers
            /// filter on these being equal to true.
            /// </summary>
            public static readonly string InReportPolicyUsersAll = "InReportPolicyUsersAll";
            public static readonly string InReportPolicyUsersWithoutCachedCreds = "InReportPolicyUsersWithoutCachedCreds";
            public static readonly string InReportPolicyUsersWithCompromisedPasswords = "InReportPolicyUsersWithCompromisedPasswords";
            public static readonly string InReportPolicyUsersWithCompromisedCredentials = "InReportPolicyUsersWithCompromisedCredentials";
            public static readonly string InReportCompromisedUsers = "InReportCompromisedUsers";
            public static readonly string InReportPermanentPasswordAllDomain = "InReportPermanentPasswordAllDomain";
            public static readonly string InReportPermanentPasswordPolicy = "InReportPermanentPasswordPolicy";
            public static readonly string InReportNoPasswordAllDomain = "InReportNoPasswordAllDomain";
            public static readonly string InReportNoPasswordPolicy = "InReportNoPasswordPolicy";
            public static readonly string InReportStalePasswordAllDomain = "InReportStalePasswordAllDomain";
            public static readonly string InReportStalePasswordPolicy = "InReportStalePasswordPolicy";
            /// <summary>
            /// Summed for the protected-user count and then cast from long, so its stored values
            /// must be numeric.
            /// </summary>
            public static readonly string InReportProtectedUsers = "InReportProtectedUsers";
            public static readonly string InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses = "InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses";
            /// <summary>
            /// Holds each user as JSON, which the handlers deserialize into ActiveDirectoryUser and
            /// skip when blank.
            /// </summary>
            public static readonly string Data = "Data";
        }

        /// <summary>
        /// PwdGrouping here has the same string value as the User column of that name.
        /// </summary>
        public static class SharedPasswordGroupsColumnNames
        {
            public static readonly string PwdGrouping = "PwdGrouping";
            public static readonly string UserCount = "UserCount";
        }

        /// <summary>
        /// These are const, unlike the User column names. Timestamp and Completed map to the
        /// strings BuildTimestamp and BuildCompleted, so SQL should use the constants rather than
        /// the member names.
        /// </summary>
        public static class MetadataColumnNames
        {
            public const string Id = "Id";
            public const string Version = "Version";
            public const string Timestamp = "BuildTimestamp";
            public const string Completed = "BuildCompleted";
        }

        /// <summary>
        /// The handlers here write the User table name literally in their SQL, so changing
        /// TableNames.User alone would not change those queries.
        /// </summary>
        public static class TableNames
        {
            public const string Metadata = "Metadata";
            public const string User = "User";
            public const string SharedPasswordGroups = "SharedPassword_Groups";
        }
    }
}
