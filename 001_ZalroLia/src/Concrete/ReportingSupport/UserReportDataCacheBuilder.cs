using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling;
using ZalroLia.Models.Reporting;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.EntitySearch.Enumeration;
using GarsaviaSharedCode.Concrete.EntitySearch.Enumeration;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.EntitySearch;
using GarsaviaSharedCode.Models.Events;
using GarsaviaSharedCode.Models.Ldap;

namespace ZalroLia.Concrete.ReportingSupport
{
    /// <summary>
    /// Rebuilds the report cache on request, in the background: every user of the domain with the
    /// policy it is under, its compromise record (with the overrides asked for since), its monitoring
    /// record, the report flags, and the groups of users that share one password hash. The hashes
    /// themselves are not stored; users are grouped by a salted digest of them that changes with
    /// each build.
    /// </summary>
    public class UserReportDataCacheBuilder : IUserReportDataCacheBuilder
    {
        private const string UserFilter = "(&(objectCategory=person)(objectClass=user))";
        private const string EmptyPasswordNtHash = "31d6cfe0d16ae931b73c59d7e0c089c0";
        private const int PasswordNeverExpires = 0x10000;
        private static readonly TimeSpan StaleAfter = TimeSpan.FromDays(90);
        private static readonly string[] PrivilegedGroups = { "CN=Domain Admins,", "CN=Enterprise Admins,", "CN=Administrators,", "CN=Schema Admins," };
        private static readonly string[] ExtraAttributes = { "pwdLastSet", "lastLogonTimestamp", "whenCreated", "memberOf", "adminCount" };

        private readonly IAdDataAccessProvider adDataAccessProvider;
        private readonly ICompositeSettingsProvider settingsProvider;
        private readonly MonitoredUserEnumerator monitoredUserEnumerator;
        private readonly IActiveDirectoryUserLoader userLoader;
        private readonly ISecureUserCredentialStorage credentialStorage;
        private readonly Func<IAdAccessIssueStatusReporter> skipperFactory;
        private readonly IReportDataCacheStateWriter stateWriter;
        private readonly IUserReportCacheWriter cacheWriter;
        private readonly IReportSqlHandler reportSqlHandler;
        private readonly IDateTimeProvider dateTimeProvider;
        private readonly IMachinePersistentSettings machinePersistentSettings;
        private readonly IGarsaviaLicenseManager licenseManager;
        private readonly ILoggerService logger;
        private readonly object syncObj = new object();

        private EventHandler statusChanged;
        private CancellationTokenSource cancel;
        private Task running;
        private bool timestampRead;
        private DateTime? lastBuildTimestamp;

        public UserReportDataCacheBuilder(IAdDataAccessProvider adDataAccessProvider, ICompositeSettingsProvider settingsProvider,
            MonitoredUserEnumerator monitoredUserEnumerator, IActiveDirectoryUserLoader userLoader, ISecureUserCredentialStorage credentialStorage,
            Func<IAdAccessIssueStatusReporter> skipperFactory, IReportDataCacheStateWriter stateWriter, IUserReportCacheWriter cacheWriter,
            IReportSqlHandler reportSqlHandler, IDateTimeProvider dateTimeProvider, IMachinePersistentSettings machinePersistentSettings,
            IGarsaviaLicenseManager licenseManager, ILoggerService logger)
        {
            this.adDataAccessProvider = adDataAccessProvider;
            this.settingsProvider = settingsProvider;
            this.monitoredUserEnumerator = monitoredUserEnumerator;
            this.userLoader = userLoader;
            this.credentialStorage = credentialStorage;
            this.skipperFactory = skipperFactory;
            this.stateWriter = stateWriter;
            this.cacheWriter = cacheWriter;
            this.reportSqlHandler = reportSqlHandler;
            this.dateTimeProvider = dateTimeProvider;
            this.machinePersistentSettings = machinePersistentSettings;
            this.licenseManager = licenseManager;
            this.logger = logger;
        }

        public event EventHandler<ErrorEventArgs> Error;

        public UserReportCacheState Status { get; private set; }

        /// <summary>
        /// UTC. Read from the cache on first use, so a build of an earlier session counts if it completed.
        /// </summary>
        public DateTime? LastBuildTimestamp
        {
            get
            {
                lock (syncObj)
                {
                    if (!timestampRead)
                    {
                        timestampRead = true;
                        try
                        {
                            lastBuildTimestamp = reportSqlHandler.DidLastBuildComplete() ? reportSqlHandler.GetLastBuildTimestamp()?.ToUniversalTime() : null;
                        }
                        catch (Exception ex)
                        {
                            logger.Warn(LogEventCategory.Database, LogEventFunctionalArea.Reporting, $"Could not read the report cache state: {ex.Message}");
                        }
                    }
                    return lastBuildTimestamp;
                }
            }
        }

        public string LastError { get; private set; }

        /// <summary>
        /// The cache is built on request only, so there is no schedule to start.
        /// </summary>
        public void Start()
        {
        }

        /// <summary>
        /// Cancels a running build and waits for it to end.
        /// </summary>
        public void Stop()
        {
            Task task;
            lock (syncObj)
            {
                cancel?.Cancel();
                task = running;
            }
            task?.Wait(TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// Starts a build in the background unless one is running.
        /// </summary>
        public void Update()
        {
            lock (syncObj)
            {
                if (Status == UserReportCacheState.Updating)
                {
                    return;
                }
                Status = UserReportCacheState.Updating;
                cancel = new CancellationTokenSource();
                var token = cancel.Token;
                running = Task.Run(() => Run(token));
            }
            statusChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Unless a build is running, the new subscriber is told at once, so it shows the data the
        /// cache already holds.
        /// </summary>
        public void SubscribeToStatusChangedEvent(EventHandler handler)
        {
            bool notify;
            lock (syncObj)
            {
                statusChanged += handler;
                notify = Status != UserReportCacheState.Updating;
            }
            if (notify)
                handler(this, EventArgs.Empty);
        }

        public void UnsubscribeToStatusChangedEvent(EventHandler handler)
        {
            lock (syncObj) statusChanged -= handler;
        }

        public void Dispose()
        {
            Stop();
        }

        private void Run(CancellationToken token)
        {
            UserReportCacheState result;
            try
            {
                Build(token);
                result = token.IsCancellationRequested ? UserReportCacheState.Cancelled : UserReportCacheState.Completed;
                LastError = null;
            }
            catch (Exception ex)
            {
                logger.Error(LogEventCategory.Database, LogEventFunctionalArea.Reporting, ex, $"The report cache build failed: {ex.Message}");
                LastError = ex.Message;
                result = UserReportCacheState.Faulted;
                TryMarkCancelled();
                Error?.Invoke(this, new ErrorEventArgs(ex));
            }
            lock (syncObj)
            {
                Status = result;
            }
            statusChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The cache is recreated empty each time, since its indexes can only be created once.
        /// </summary>
        private void Build(CancellationToken token)
        {
            var settings = settingsProvider.Load(true)?.SharedSettings;
            stateWriter.DropAndRecreate();
            stateWriter.BuildStarting();

            var users = BuildUsers(settings, token);
            cacheWriter.BeginUpdate();
            try
            {
                foreach (var entry in users)
                {
                    if (token.IsCancellationRequested)
                        break;
                    cacheWriter.InsertUser(entry.Key, entry.Value);
                }
                foreach (var group in users.Keys.Where(x => x.PwdGrouping != null).GroupBy(x => x.PwdGrouping).Where(x => x.Count() > 1))
                {
                    cacheWriter.InsertSharedPasswordGroup(new SharedPasswordGroup { PwdGrouping = group.Key, Count = group.Count() });
                }
                if (token.IsCancellationRequested)
                {
                    cacheWriter.RollbackUpdate();
                    stateWriter.BuildCancelled();
                    return;
                }
            }
            catch
            {
                cacheWriter.RollbackUpdate();
                throw;
            }
            // Outside the try: a failed commit has already ended the transaction, so there is
            // nothing left to roll back.
            cacheWriter.CommitUpdate();

            stateWriter.CreateIndexes();
            stateWriter.BuildCompleted();
            lock (syncObj)
            {
                lastBuildTimestamp = dateTimeProvider.UtcNow;
                timestampRead = true;
            }
            logger.Info(LogEventCategory.Database, LogEventFunctionalArea.Reporting, $"The report cache was rebuilt with {users.Count} user(s).");
        }

        /// <summary>
        /// Every user of the domain with the report flags it carries.
        /// </summary>
        private Dictionary<ActiveDirectoryUser, UserReportVariant> BuildUsers(GarsaviaForAdSharedSettings settings, CancellationToken token)
        {
            var records = new List<Tuple<ActiveDirectoryUser, LdapDirectoryObject>>();
            adDataAccessProvider.PagedSearch(adDataAccessProvider.GetDomainNamingContexts().DefaultNamingContext, SearchScope.Subtree, UserFilter,
                userLoader.Attributes.Concat(ExtraAttributes).ToArray(), record =>
                {
                    var user = userLoader.Load(record);
                    if (user != null)
                        records.Add(Tuple.Create(user, record));
                }, token);

            var policyByGuid = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (settings != null)
            {
                monitoredUserEnumerator.EnumerateUsers(settings, skipperFactory(), token, x => policyByGuid[x.NativeGuid] = x.EffectivePolicyName);
            }

            IReadOnlyDictionary<string, string> hashes = null;
            try
            {
                hashes = adDataAccessProvider.ReadUserPasswordHashes(token);
            }
            catch (Exception ex) when (!(ex is OperationCanceledException))
            {
                logger.Warn(LogEventCategory.Database, LogEventFunctionalArea.Reporting, $"Could not read the password hashes: {ex.Message}");
            }

            var salt = Guid.NewGuid().ToByteArray();
            var result = new Dictionary<ActiveDirectoryUser, UserReportVariant>();
            foreach (var entry in records)
            {
                var user = entry.Item1;
                string hash = null;
                if (hashes == null || !hashes.TryGetValue(user.NativeGuid, out hash) || string.IsNullOrEmpty(hash))
                    user.FailedToCalcPwdGrouping = true;
                else
                    user.PwdGrouping = Digest(salt, hash);

                policyByGuid.TryGetValue(user.NativeGuid, out string policyName);
                user.EffectivePolicyName = policyName;
                user.IsPrivilegedAccount = IsPrivileged(entry.Item2);
                user.MonitoringData = new UserMonitoringData
                {
                    HasPassword = credentialStorage.Exists(user.NativeGuid),
                    ProtectionStatus = adDataAccessProvider.ReadUrlPayload<GarsaviaAdMonitoredUserData>(AdContainerId.GarsaviaMonitoredUser(user.NativeGuid).DistinguishedName.ToString())?.ProtectionStatus
                        ?? UserProtectionStatusType.GarsaviaProtectionNotEnabled,
                };
                LoadCompromise(user);
                user.RefreshStatus(dateTimeProvider, settings, machinePersistentSettings, licenseManager);

                var flags = new UserFlags
                {
                    UnderPolicy = policyName != null,
                    NoPassword = string.Equals(hash, EmptyPasswordNtHash, StringComparison.OrdinalIgnoreCase),
                    PermanentPassword = (ParseInt(entry.Item2, "userAccountControl") & PasswordNeverExpires) != 0,
                    Stale = IsStale(entry.Item2),
                };
                result[user] = GetVariant(user, flags);
            }
            return result;
        }

        /// <summary>
        /// The user's compromise record, with the overrides an administrator asked for since, in the
        /// order they were asked for.
        /// </summary>
        private void LoadCompromise(ActiveDirectoryUser user)
        {
            var compromise = adDataAccessProvider.ReadUrlPayload<UserCompromiseData>(AdContainerId.GarsaviaCompromisedUser(user.NativeGuid).DistinguishedName.ToString());
            if (compromise == null)
                return;

            string overridesDn = AdContainerId.GarsaviaCompromisedUserOverride(user.NativeGuid, "0").DistinguishedName.GetParentDn().ToString();
            var overrides = adDataAccessProvider.GetChildObjects(overridesDn, new[] { "distinguishedName" })
                .Select(x => adDataAccessProvider.ReadUrlPayload<OverrideRemediationAction>(x.DistinguishedName))
                .Where(x => x != null && compromise.ActionHistory.All(h => h.Id != x.Id))
                .OrderBy(x => x.Timestamp);
            foreach (var action in overrides)
            {
                compromise.ApplyOverride(action);
            }

            user.CompromiseData = compromise;
            user.IsCompromised = true;
            user.IsPasswordCompromised = compromise.CompromiseType != CompromiseAlertType.ExposedDataset;
            user.CompromisedOn = compromise.CompromiseDetectedAt;
            user.RemediationPolicyNameAppliedText = compromise.EffectivePolicyName;
            user.RemediationActionAppliedText = ActionText(compromise.ActionTaken, compromise.DelayHours);
            user.RemediationActionStatusText = compromise.ActionTaken == RemediationActionType.DelayedDisableAccount || compromise.ActionTaken == RemediationActionType.DelayedForcePasswordChange
                ? "Pending" : "Applied";
        }

        /// <summary>
        /// Which reports the user appears in. The policy variants are the all-domain ones limited to
        /// users under a policy.
        /// </summary>
        private static UserReportVariant GetVariant(ActiveDirectoryUser user, UserFlags flags)
        {
            var variant = UserReportVariant.None;
            if (flags.UnderPolicy)
            {
                variant |= UserReportVariant.ReportPolicyUsersAll;
                if (user.MonitoringData?.HasPassword != true)
                    variant |= UserReportVariant.ReportPolicyUsersWithoutCachedCreds;
                if (user.IsCompromised && user.IsPasswordCompromised)
                    variant |= UserReportVariant.ReportPolicyUsersWithCompromisedPasswords;
                if (user.IsCompromised && !user.IsPasswordCompromised)
                    variant |= UserReportVariant.ReportPolicyUsersWithCompromisedCredentials;
                if (user.MonitoringData?.ProtectionStatus == UserProtectionStatusType.Protected)
                    variant |= UserReportVariant.ReportPolicyUserProtected;
                if (user.MonitoringData?.ProtectionStatus == UserProtectionStatusType.NaughtyList)
                    variant |= UserReportVariant.ReportPolicyUsersWithNotProtectedDueToInsufficientLicenses;
            }
            if (user.IsCompromised)
                variant |= UserReportVariant.ReportCompromisedUsers;
            if (flags.PermanentPassword)
                variant |= UserReportVariant.ReportPermanentPasswordAllDomain | (flags.UnderPolicy ? UserReportVariant.ReportPermanentPasswordPolicy : 0);
            if (flags.NoPassword)
                variant |= UserReportVariant.ReportNoPasswordAllDomain | (flags.UnderPolicy ? UserReportVariant.ReportNoPasswordPolicy : 0);
            if (flags.Stale)
                variant |= UserReportVariant.ReportStalePasswordAllDomain | (flags.UnderPolicy ? UserReportVariant.ReportStalePasswordPolicy : 0);
            return variant;
        }

        /// <summary>
        /// No logon for 90 days; an account that never logged on counts from its creation.
        /// </summary>
        private bool IsStale(LdapDirectoryObject record)
        {
            DateTime? lastActivity = null;
            if (long.TryParse(record.Attributes["lastLogonTimestamp"]?.Value as string, out long fileTime) && fileTime > 0)
                lastActivity = DateTime.FromFileTimeUtc(fileTime);
            else if (DateTime.TryParseExact(record.Attributes["whenCreated"]?.Value as string, "yyyyMMddHHmmss.0Z", CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime created))
                lastActivity = created;
            return lastActivity.HasValue && dateTimeProvider.UtcNow - lastActivity.Value > StaleAfter;
        }

        private static bool IsPrivileged(LdapDirectoryObject record)
        {
            return ParseInt(record, "adminCount") == 1
                || (record.Attributes["memberOf"]?.Values ?? new object[0]).OfType<string>().Any(g => PrivilegedGroups.Any(p => g.StartsWith(p, StringComparison.OrdinalIgnoreCase)));
        }

        private static int ParseInt(LdapDirectoryObject record, string attribute)
        {
            int.TryParse(record.Attributes[attribute]?.Value as string, out int value);
            return value;
        }

        private static string Digest(byte[] salt, string hash)
        {
            using (var sha = SHA256.Create())
            {
                var bytes = sha.ComputeHash(salt.Concat(Encoding.ASCII.GetBytes(hash.ToLowerInvariant())).ToArray());
                return BitConverter.ToString(bytes).Replace("-", string.Empty);
            }
        }

        private static string ActionText(RemediationActionType action, int delayHours)
        {
            switch (action)
            {
                case RemediationActionType.ForcePasswordChange:
                    return "Force Password Change";
                case RemediationActionType.DelayedForcePasswordChange:
                    return $"Force Password Change after {delayHours} hours";
                case RemediationActionType.DisableAccount:
                    return "Disable Account";
                case RemediationActionType.DelayedDisableAccount:
                    return $"Disable Account after {delayHours} hours";
                default:
                    return "Notify Only";
            }
        }

        private void TryMarkCancelled()
        {
            try
            {
                stateWriter.BuildCancelled();
            }
            catch (Exception ex)
            {
                logger.Warn(LogEventCategory.Database, LogEventFunctionalArea.Reporting, $"Could not mark the report cache build as ended: {ex.Message}");
            }
        }

        private class UserFlags
        {
            public bool UnderPolicy;
            public bool NoPassword;
            public bool PermanentPassword;
            public bool Stale;
        }
    }
}
