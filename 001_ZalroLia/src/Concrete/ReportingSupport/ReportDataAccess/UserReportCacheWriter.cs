/*
 * Writes Active Directory user records and shared-password group counts into a report cache
 * database, using parameterized SQL run through the Cache that the base class supplies. Each
 * method fills a DbParameterDataList whose keys are the schema column-name constants. It then
 * builds SQL text in which the same constants appear as column names and, after a colon, as
 * placeholders, so each key lines up with one placeholder. InsertUser adds a full row. ReplaceUser
 * rewrites an existing row found by username, and when it is given no report variant it leaves
 * that row's report-membership columns as they were. The class keeps no state of its own beyond
 * what the base class holds.
 */
using System;
using ZalroLia.Abstract.ReportingSupport;
using Newtonsoft.Json;
using GarsaviaSharedCode.Models.DataStorage.Local.Database.Connection;
using ZalroLia.Models.Reporting;
using GarsaviaSharedCode.Models.EntitySearch;
using ZalroLia.Concrete.ReportingSupport.ReportDataAccess.Base;
using GarsaviaSharedCode.Abstract;

namespace ZalroLia.Concrete.ReportingSupport.ReportDataAccess
{
    /// <summary>
    /// Adds the user-report write operations on top of ReportDataCacheWriterBase, which supplies
    /// the Cache used by every method. The class declares no fields, so each call works only from
    /// its arguments and the shared cache.
    /// </summary>
    public class UserReportCacheWriter
        : ReportDataCacheWriterBase,
            Abstract.ReportingSupport.ReportDataAccess.IUserReportCacheWriter
    {
        /// <summary>
        /// Hands the cache and logger straight to the base class; nothing is checked or stored
        /// here.
        /// </summary>
        public UserReportCacheWriter(IUserReportDataCache cache, ILoggerService logger)
            : base(cache, logger) { }

        /// <summary>
        /// Adds one row to SharedPassword_Groups holding a grouping value and the number of users
        /// that share it. No lookup comes before the insert, so calling this twice for the same
        /// grouping tries to add a second row, and the outcome then rests on the table's own
        /// constraints.
        /// </summary>
        public void InsertSharedPasswordGroup(SharedPasswordGroup group)
        {
            // Each key added here must match a :placeholder in the statement below; both are built
            // from the same column-name constants, so renaming a constant changes both together.
            DbParameterDataList parameters = new DbParameterDataList();

            parameters.Add(
                UserReportDbSchema.SharedPasswordGroupsColumnNames.PwdGrouping,
                group.PwdGrouping
            );
            // The group's Count is what lands in the UserCount column.
            parameters.Add(UserReportDbSchema.SharedPasswordGroupsColumnNames.UserCount, group.Count);

            // The column list and the VALUES list follow the same order, so the first placeholder
            // fills the first column and the second fills the second; a new column has to be added
            // to both lists and to the parameters above.
            Cache.ExecuteNonQuery(
                @"INSERT INTO SharedPassword_Groups ("
                    + UserReportDbSchema.SharedPasswordGroupsColumnNames.PwdGrouping
                    + ", "
                    + UserReportDbSchema.SharedPasswordGroupsColumnNames.UserCount
                    + @") VALUES (:"
                    + UserReportDbSchema.SharedPasswordGroupsColumnNames.PwdGrouping
                    + ", :"
                    + UserReportDbSchema.SharedPasswordGroupsColumnNames.UserCount
                    + ");",
                parameters
            );
        }

        /// <summary>
        /// Inserts one User row made of seventeen descriptive columns taken from user, thirteen 0/1
        /// columns saying which report variants include the user, and a Data column holding the
        /// whole user as JSON, for thirty-one columns in all. Unlike ReplaceUser, this method
        /// writes every report column whatever reportInclusion holds.
        /// </summary>
        public void InsertUser(
            ActiveDirectoryUser user,
            UserReportVariant reportInclusion
        )
        {
            // Parameter keys are schema column-name constants, and the INSERT below refers to each
            // one as a :placeholder with the same name.
            DbParameterDataList parameters = new DbParameterDataList();

            // Username, NativeGuid and the name fields are passed as given, without the
            // blank-to-null step that Email and PwdGrouping get.
            parameters.Add(UserReportDbSchema.UserColumnNames.Username, user.Username);
            parameters.Add(UserReportDbSchema.UserColumnNames.NativeGuid, user.NativeGuid);
            parameters.Add(UserReportDbSchema.UserColumnNames.FirstName, user.FirstName);
            parameters.Add(UserReportDbSchema.UserColumnNames.LastName, user.LastName);
            // A blank or whitespace-only email is stored as null rather than as text, so an
            // address of " " ends up as null and the column has a single empty form.
            parameters.Add(
                UserReportDbSchema.UserColumnNames.Email,
                string.IsNullOrWhiteSpace(user.Email) ? null : user.Email
            );
            parameters.Add(UserReportDbSchema.UserColumnNames.EffectivePolicyName, user.EffectivePolicyName);
            // CompromiseType is stored as its integer value. When CompromiseData is null, the
            // null-conditional yields a null int? and the column receives null instead of the call
            // throwing.
            parameters.Add(
                UserReportDbSchema.UserColumnNames.CompromiseType,
                (int?)user.CompromiseData?.CompromiseType
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.PasswordMonitorStatusText,
                user.PasswordMonitorStatusText
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.CredentialMonitorStatusText,
                user.CredentialMonitorStatusText
            );
            parameters.Add(UserReportDbSchema.UserColumnNames.StatusText, user.StatusText);
            // Booleans are stored as 1 or 0, as FailedToCalcPwdGrouping is below, so the database
            // needs no boolean type.
            parameters.Add(UserReportDbSchema.UserColumnNames.IsPrivilegedAccount, user.IsPrivilegedAccount ? 1 : 0);
            // As with Email, a whitespace-only grouping is written as null, so users without a
            // usable grouping all carry null here.
            parameters.Add(
                UserReportDbSchema.UserColumnNames.PwdGrouping,
                string.IsNullOrWhiteSpace(user.PwdGrouping) ? null : user.PwdGrouping
            );
            parameters.Add(UserReportDbSchema.UserColumnNames.FailedToCalcPwdGrouping, user.FailedToCalcPwdGrouping ? 1 : 0);
            // The "O" round-trip format writes the timestamp as ISO 8601 text that keeps
            // fractional seconds and zone information. A CompromisedOn with no value gives a null
            // column.
            parameters.Add(
                UserReportDbSchema.UserColumnNames.CompromisedOn,
                user.CompromisedOn?.ToString("O")
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText,
                user.RemediationPolicyNameAppliedText
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.RemediationActionAppliedText,
                user.RemediationActionAppliedText
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.RemediationActionStatusText,
                user.RemediationActionStatusText
            );
            // Each of the thirteen report columns is 1 when reportInclusion has every bit of the
            // matching flag set and 0 otherwise. For example, passing ReportCompromisedUsers |
            // ReportNoPasswordPolicy, when those flags share no bits with the others, sets
            // InReportCompromisedUsers and InReportNoPasswordPolicy to 1 and the other eleven to
            // 0.
            parameters.Add(
                UserReportDbSchema.UserColumnNames.InReportPolicyUsersAll,
                reportInclusion.HasFlag(UserReportVariant.ReportPolicyUsersAll) ? 1 : 0
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithoutCachedCreds,
                reportInclusion.HasFlag(UserReportVariant.ReportPolicyUsersWithoutCachedCreds) ? 1 : 0
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedPasswords,
                reportInclusion.HasFlag(UserReportVariant.ReportPolicyUsersWithCompromisedPasswords)
                    ? 1
                    : 0
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedCredentials,
                reportInclusion.HasFlag(UserReportVariant.ReportPolicyUsersWithCompromisedCredentials)
                    ? 1
                    : 0
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.InReportCompromisedUsers,
                reportInclusion.HasFlag(UserReportVariant.ReportCompromisedUsers) ? 1 : 0
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.InReportNoPasswordPolicy,
                reportInclusion.HasFlag(UserReportVariant.ReportNoPasswordPolicy) ? 1 : 0
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.InReportNoPasswordAllDomain,
                reportInclusion.HasFlag(UserReportVariant.ReportNoPasswordAllDomain) ? 1 : 0
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.InReportPermanentPasswordPolicy,
                reportInclusion.HasFlag(UserReportVariant.ReportPermanentPasswordPolicy) ? 1 : 0
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.InReportPermanentPasswordAllDomain,
                reportInclusion.HasFlag(UserReportVariant.ReportPermanentPasswordAllDomain) ? 1 : 0
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.InReportStalePasswordPolicy,
                reportInclusion.HasFlag(UserReportVariant.ReportStalePasswordPolicy) ? 1 : 0
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.InReportStalePasswordAllDomain,
                reportInclusion.HasFlag(UserReportVariant.ReportStalePasswordAllDomain) ? 1 : 0
            );
            // InReportProtectedUsers is filled from the ReportPolicyUserProtected flag; the column
            // and flag names differ, so pair them by this line rather than by name.
            parameters.Add(
                UserReportDbSchema.UserColumnNames.InReportProtectedUsers,
                reportInclusion.HasFlag(UserReportVariant.ReportPolicyUserProtected) ? 1 : 0
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses,
                reportInclusion.HasFlag(UserReportVariant.ReportPolicyUsersWithNotProtectedDueToInsufficientLicenses) ? 1 : 0
            );

            // The whole user object is also serialized as single-line JSON, so the row carries
            // both the separate columns above and a full copy of the user in Data.
            parameters.Add(
                UserReportDbSchema.UserColumnNames.Data,
                JsonConvert.SerializeObject(user, Formatting.None)
            );

            // Both lists hold thirty-one entries in matching order. A column added to one list
            // must also be added to the other and to the parameters, or the statement names a
            // placeholder with no value or puts a value in the wrong column.
            Cache.ExecuteNonQuery(
                @"INSERT INTO User ("
                    + UserReportDbSchema.UserColumnNames.Username
                    + ", "
                    + UserReportDbSchema.UserColumnNames.NativeGuid
                    + ", "
                    + UserReportDbSchema.UserColumnNames.FirstName
                    + ", "
                    + UserReportDbSchema.UserColumnNames.LastName
                    + ", "
                    + UserReportDbSchema.UserColumnNames.Email
                    + ", "
                    + UserReportDbSchema.UserColumnNames.EffectivePolicyName
                    + ", "
                    + UserReportDbSchema.UserColumnNames.CompromiseType
                    + ", "
                    + UserReportDbSchema.UserColumnNames.PasswordMonitorStatusText
                    + ", "
                    + UserReportDbSchema.UserColumnNames.CredentialMonitorStatusText
                    + ", "
                    + UserReportDbSchema.UserColumnNames.StatusText
                    + ", "
                    + UserReportDbSchema.UserColumnNames.IsPrivilegedAccount
                    + ", "
                    + UserReportDbSchema.UserColumnNames.PwdGrouping
                    + ", "
                    + UserReportDbSchema.UserColumnNames.FailedToCalcPwdGrouping
                    + ", "
                    + UserReportDbSchema.UserColumnNames.CompromisedOn
                    + ", "
                    + UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText
                    + ", "
                    + UserReportDbSchema.UserColumnNames.RemediationActionAppliedText
                    + ", "
                    + UserReportDbSchema.UserColumnNames.RemediationActionStatusText
                    + ","
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersAll
                    + ","
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithoutCachedCreds
                    + ","
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedPasswords
                    + ","
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedCredentials
                    + ","
                    + UserReportDbSchema.UserColumnNames.InReportCompromisedUsers
                    + ","
                    + UserReportDbSchema.UserColumnNames.InReportNoPasswordPolicy
                    + ","
                    + UserReportDbSchema.UserColumnNames.InReportNoPasswordAllDomain
                    + ","
                    + UserReportDbSchema.UserColumnNames.InReportPermanentPasswordPolicy
                    + ","
                    + UserReportDbSchema.UserColumnNames.InReportPermanentPasswordAllDomain
                    + ","
                    + UserReportDbSchema.UserColumnNames.InReportStalePasswordPolicy
                    + ","
                    + UserReportDbSchema.UserColumnNames.InReportStalePasswordAllDomain
                    + ","
                    + UserReportDbSchema.UserColumnNames.InReportProtectedUsers
                    + ","
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses
                    + ","
                    + UserReportDbSchema.UserColumnNames.Data
                    + @") VALUES (:"
                    + UserReportDbSchema.UserColumnNames.Username
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.NativeGuid
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.FirstName
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.LastName
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.Email
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.EffectivePolicyName
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.CompromiseType
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.PasswordMonitorStatusText
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.CredentialMonitorStatusText
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.StatusText
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.IsPrivilegedAccount
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.PwdGrouping
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.FailedToCalcPwdGrouping
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.CompromisedOn
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.RemediationActionAppliedText
                    + ", :"
                    + UserReportDbSchema.UserColumnNames.RemediationActionStatusText
                    + ",:"
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersAll
                    + ",:"
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithoutCachedCreds
                    + ",:"
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedPasswords
                    + ",:"
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedCredentials
                    + ",:"
                    + UserReportDbSchema.UserColumnNames.InReportCompromisedUsers
                    + ",:"
                    + UserReportDbSchema.UserColumnNames.InReportNoPasswordPolicy
                    + ",:"
                    + UserReportDbSchema.UserColumnNames.InReportNoPasswordAllDomain
                    + ",:"
                    + UserReportDbSchema.UserColumnNames.InReportPermanentPasswordPolicy
                    + ",:"
                    + UserReportDbSchema.UserColumnNames.InReportPermanentPasswordAllDomain
                    + ",:"
                    + UserReportDbSchema.UserColumnNames.InReportStalePasswordPolicy
                    + ",:"
                    + UserReportDbSchema.UserColumnNames.InReportStalePasswordAllDomain
                    + ",:"
                    + UserReportDbSchema.UserColumnNames.InReportProtectedUsers
                    + ",:"
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses
                    + ",:"
                    + UserReportDbSchema.UserColumnNames.Data
                    + ")",
                parameters
            );
        }

        /// <summary>
        /// Updates the User row whose Username equals user.Username, rewriting Data and the
        /// seventeen descriptive columns on every call. The thirteen report columns are rewritten
        /// only when reportInclusion is not UserReportVariant.None; with the default None they keep
        /// the values the row already had. No row is inserted when none matches, and Username is
        /// set to its own value, because the same parameter feeds both SET and WHERE.
        /// </summary>
        public void ReplaceUser(
            ActiveDirectoryUser user,
            UserReportVariant reportInclusion = UserReportVariant.None
        )
        {
            // The list starts with the eighteen parameters that every update needs, and the report
            // parameters are appended further down only when a variant is given.
            DbParameterDataList parameters = new DbParameterDataList();

            parameters.Add(UserReportDbSchema.UserColumnNames.Username, user.Username);
            parameters.Add(UserReportDbSchema.UserColumnNames.NativeGuid, user.NativeGuid);
            parameters.Add(UserReportDbSchema.UserColumnNames.FirstName, user.FirstName);
            parameters.Add(UserReportDbSchema.UserColumnNames.LastName, user.LastName);
            // Value handling mirrors InsertUser: whitespace email and grouping become null,
            // CompromiseType becomes a nullable int, booleans become 1 or 0, and CompromisedOn
            // uses round-trip text. Rows written by either method therefore read back the same
            // way.
            parameters.Add(
                UserReportDbSchema.UserColumnNames.Email,
                string.IsNullOrWhiteSpace(user.Email) ? null : user.Email
            );
            parameters.Add(UserReportDbSchema.UserColumnNames.EffectivePolicyName, user.EffectivePolicyName);
            // A user with no CompromiseData clears any CompromiseType stored earlier, since the
            // null is written over the old value.
            parameters.Add(
                UserReportDbSchema.UserColumnNames.CompromiseType,
                (int?)user.CompromiseData?.CompromiseType
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.PasswordMonitorStatusText,
                user.PasswordMonitorStatusText
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.CredentialMonitorStatusText,
                user.CredentialMonitorStatusText
            );
            parameters.Add(UserReportDbSchema.UserColumnNames.StatusText, user.StatusText);
            parameters.Add(UserReportDbSchema.UserColumnNames.IsPrivilegedAccount, user.IsPrivilegedAccount ? 1 : 0);
            parameters.Add(
                UserReportDbSchema.UserColumnNames.PwdGrouping,
                string.IsNullOrWhiteSpace(user.PwdGrouping) ? null : user.PwdGrouping
            );
            parameters.Add(UserReportDbSchema.UserColumnNames.FailedToCalcPwdGrouping, user.FailedToCalcPwdGrouping ? 1 : 0);
            parameters.Add(
                UserReportDbSchema.UserColumnNames.CompromisedOn,
                user.CompromisedOn?.ToString("O")
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText,
                user.RemediationPolicyNameAppliedText
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.RemediationActionAppliedText,
                user.RemediationActionAppliedText
            );
            parameters.Add(
                UserReportDbSchema.UserColumnNames.RemediationActionStatusText,
                user.RemediationActionStatusText
            );

            // Data is rebuilt from the current user, so the JSON copy stays in step with the
            // columns that are set alongside it.
            parameters.Add(
                UserReportDbSchema.UserColumnNames.Data,
                JsonConvert.SerializeObject(user, Formatting.None)
            );

            // Report parameters are added only in this branch, and the SQL gets the matching SET
            // entries only under the same test further down. The two conditions must stay
            // identical so that every report placeholder in the text has a parameter behind it.
            if (reportInclusion != UserReportVariant.None)
            {
                parameters.Add(
                    UserReportDbSchema.UserColumnNames.InReportPolicyUsersAll,
                    reportInclusion.HasFlag(UserReportVariant.ReportPolicyUsersAll) ? 1 : 0
                );
                parameters.Add(
                    UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithoutCachedCreds,
                    reportInclusion.HasFlag(UserReportVariant.ReportPolicyUsersWithoutCachedCreds) ? 1 : 0
                );
                parameters.Add(
                    UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedPasswords,
                    reportInclusion.HasFlag(UserReportVariant.ReportPolicyUsersWithCompromisedPasswords)
                        ? 1
                        : 0
                );
                parameters.Add(
                    UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedCredentials,
                    reportInclusion.HasFlag(UserReportVariant.ReportPolicyUsersWithCompromisedCredentials)
                        ? 1
                        : 0
                );
                parameters.Add(
                    UserReportDbSchema.UserColumnNames.InReportCompromisedUsers,
                    reportInclusion.HasFlag(UserReportVariant.ReportCompromisedUsers) ? 1 : 0
                );
                parameters.Add(
                    UserReportDbSchema.UserColumnNames.InReportNoPasswordPolicy,
                    reportInclusion.HasFlag(UserReportVariant.ReportNoPasswordPolicy) ? 1 : 0
                );
                parameters.Add(
                    UserReportDbSchema.UserColumnNames.InReportNoPasswordAllDomain,
                    reportInclusion.HasFlag(UserReportVariant.ReportNoPasswordAllDomain) ? 1 : 0
                );
                parameters.Add(
                    UserReportDbSchema.UserColumnNames.InReportPermanentPasswordPolicy,
                    reportInclusion.HasFlag(UserReportVariant.ReportPermanentPasswordPolicy) ? 1 : 0
                );
                parameters.Add(
                    UserReportDbSchema.UserColumnNames.InReportPermanentPasswordAllDomain,
                    reportInclusion.HasFlag(UserReportVariant.ReportPermanentPasswordAllDomain) ? 1 : 0
                );
                parameters.Add(
                    UserReportDbSchema.UserColumnNames.InReportStalePasswordPolicy,
                    reportInclusion.HasFlag(UserReportVariant.ReportStalePasswordPolicy) ? 1 : 0
                );
                parameters.Add(
                    UserReportDbSchema.UserColumnNames.InReportStalePasswordAllDomain,
                    reportInclusion.HasFlag(UserReportVariant.ReportStalePasswordAllDomain) ? 1 : 0
                );
                // As in InsertUser, InReportProtectedUsers takes its value from the
                // ReportPolicyUserProtected flag.
                parameters.Add(
                    UserReportDbSchema.UserColumnNames.InReportProtectedUsers,
                    reportInclusion.HasFlag(UserReportVariant.ReportPolicyUserProtected) ? 1 : 0
                );
                parameters.Add(
                    UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses,
                    reportInclusion.HasFlag(UserReportVariant.ReportPolicyUsersWithNotProtectedDueToInsufficientLicenses) ? 1 : 0
                );
            }

            // The SET clause always begins with Data and the descriptive columns and ends in a
            // space, which keeps whichever fragment comes next, the report columns or WHERE, apart
            // from the last placeholder. With reportInclusion None the text ends with
            // RemediationActionStatusText = :RemediationActionStatusText WHERE Username =
            // :Username, each name standing for its constant's value.
            var sqlStr =
                @"UPDATE User SET "
                + UserReportDbSchema.UserColumnNames.Data
                + @" = :"
                + UserReportDbSchema.UserColumnNames.Data
                + @", "
                + UserReportDbSchema.UserColumnNames.Username
                + @" = :"
                + UserReportDbSchema.UserColumnNames.Username
                + @", "
                + UserReportDbSchema.UserColumnNames.NativeGuid
                + @" = :"
                + UserReportDbSchema.UserColumnNames.NativeGuid
                + @", "
                + UserReportDbSchema.UserColumnNames.FirstName
                + @" = :"
                + UserReportDbSchema.UserColumnNames.FirstName
                + @", "
                + UserReportDbSchema.UserColumnNames.LastName
                + @" = :"
                + UserReportDbSchema.UserColumnNames.LastName
                + @", "
                + UserReportDbSchema.UserColumnNames.Email
                + @" = :"
                + UserReportDbSchema.UserColumnNames.Email
                + @", "
                + UserReportDbSchema.UserColumnNames.EffectivePolicyName
                + @" = :"
                + UserReportDbSchema.UserColumnNames.EffectivePolicyName
                + @", "
                + UserReportDbSchema.UserColumnNames.CompromiseType
                + @" = :"
                + UserReportDbSchema.UserColumnNames.CompromiseType
                + @", "
                + UserReportDbSchema.UserColumnNames.PasswordMonitorStatusText
                + @" = :"
                + UserReportDbSchema.UserColumnNames.PasswordMonitorStatusText
                + @", "
                + UserReportDbSchema.UserColumnNames.CredentialMonitorStatusText
                + @" = :"
                + UserReportDbSchema.UserColumnNames.CredentialMonitorStatusText
                + @", "
                + UserReportDbSchema.UserColumnNames.StatusText
                + @" = :"
                + UserReportDbSchema.UserColumnNames.StatusText
                + @", "
                + UserReportDbSchema.UserColumnNames.IsPrivilegedAccount
                + @" = :"
                + UserReportDbSchema.UserColumnNames.IsPrivilegedAccount
                + @", "
                + UserReportDbSchema.UserColumnNames.PwdGrouping
                + @" = :"
                + UserReportDbSchema.UserColumnNames.PwdGrouping
                + @", "
                + UserReportDbSchema.UserColumnNames.FailedToCalcPwdGrouping
                + @" = :"
                + UserReportDbSchema.UserColumnNames.FailedToCalcPwdGrouping
                + @", "
                + UserReportDbSchema.UserColumnNames.CompromisedOn
                + @" = :"
                + UserReportDbSchema.UserColumnNames.CompromisedOn
                + @", "
                + UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText
                + @" = :"
                + UserReportDbSchema.UserColumnNames.RemediationPolicyNameAppliedText
                + @", "
                + UserReportDbSchema.UserColumnNames.RemediationActionAppliedText
                + @" = :"
                + UserReportDbSchema.UserColumnNames.RemediationActionAppliedText
                + @", "
                + UserReportDbSchema.UserColumnNames.RemediationActionStatusText
                + @" = :"
                + UserReportDbSchema.UserColumnNames.RemediationActionStatusText
                + @" ";
            // Same condition as the parameter branch above. When it is false, the report columns
            // stay out of the SET clause and the update leaves them unchanged.
            if (reportInclusion != UserReportVariant.None)
            {
                // The fragment opens with a comma to continue the SET list after the descriptive
                // columns and closes with a space before WHERE. With a variant given, the
                // statement assigns thirty-one columns, the same set that InsertUser writes.
                sqlStr +=
                    @", "
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersAll
                    + @" = :"
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersAll
                    + @", "
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithoutCachedCreds
                    + @" = :"
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithoutCachedCreds
                    + @", "
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedPasswords
                    + @" = :"
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedPasswords
                    + @", "
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedCredentials
                    + @" = :"
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithCompromisedCredentials
                    + @", "
                    + UserReportDbSchema.UserColumnNames.InReportCompromisedUsers
                    + @" = :"
                    + UserReportDbSchema.UserColumnNames.InReportCompromisedUsers
                    + @", "
                    + UserReportDbSchema.UserColumnNames.InReportNoPasswordPolicy
                    + @" = :"
                    + UserReportDbSchema.UserColumnNames.InReportNoPasswordPolicy
                    + @", "
                    + UserReportDbSchema.UserColumnNames.InReportNoPasswordAllDomain
                    + @" = :"
                    + UserReportDbSchema.UserColumnNames.InReportNoPasswordAllDomain
                    + @", "
                    + UserReportDbSchema.UserColumnNames.InReportPermanentPasswordPolicy
                    + @" = :"
                    + UserReportDbSchema.UserColumnNames.InReportPermanentPasswordPolicy
                    + @", "
                    + UserReportDbSchema.UserColumnNames.InReportPermanentPasswordAllDomain
                    + @" = :"
                    + UserReportDbSchema.UserColumnNames.InReportPermanentPasswordAllDomain
                    + @", "
                    + UserReportDbSchema.UserColumnNames.InReportStalePasswordPolicy
                    + @" = :"
                    + UserReportDbSchema.UserColumnNames.InReportStalePasswordPolicy
                    + @", "
                    + UserReportDbSchema.UserColumnNames.InReportStalePasswordAllDomain
                    + @" = :"
                    + UserReportDbSchema.UserColumnNames.InReportStalePasswordAllDomain
                    + @", "
                    + UserReportDbSchema.UserColumnNames.InReportProtectedUsers
                    + @" = :"
                    + UserReportDbSchema.UserColumnNames.InReportProtectedUsers
                    + @", "
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses
                    + @" = :"
                    + UserReportDbSchema.UserColumnNames.InReportPolicyUsersWithNotProtectedDueToInsufficientLicenses
                    + @" ";
            }
            // The row is located by username alone: if several rows share that username, all of
            // them are updated, and if none does, the statement changes nothing and raises no
            // error of its own.
            sqlStr +=
                @"WHERE "
                + UserReportDbSchema.UserColumnNames.Username
                + @" = :"
                + UserReportDbSchema.UserColumnNames.Username;
            // Runs the assembled statement with the parameter list. Whichever branch was taken,
            // the list holds exactly the names that the text refers to, either eighteen or
            // thirty-one.
            Cache.ExecuteNonQuery(sqlStr, parameters);
        }
    }
}
