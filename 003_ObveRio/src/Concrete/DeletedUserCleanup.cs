/*
 * Detects users that no longer exist and removes everything kept for them: the compromised-user
 * and monitored-user containers, their entries in monitoring policies, and the stored credential.
 * WasUserDeleted asks the entity finder. RemoveUserArtifacts runs the removal steps in order while
 * holding the per-user credential lock. Removing a compromised-user container also queues a
 * resolution alert built from the record that was read just before the release.
 */
using System.Linq;
using System.Threading;
using ObveRio.Abstract;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.EntitySearch;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;

namespace ObveRio.Concrete
{
    public class DeletedUserCleanup : IDeletedUserCleanup
    {
        private readonly ILoggerService loggerService;
        private readonly IEntityFinder entityFinder;
        private readonly IAdDataAccessProvider adDataAccessProvider;
        private readonly IAdTemporaryStorageProvider temporaryStorageProvider;
        private readonly ISecureUserCredentialStorage credentialStorage;
        private readonly IGarsaviaAlertQueue alertQueue;
        private readonly IDateTimeProvider dateTimeProvider;
        private readonly ICompositeSettingsProvider settingsProvider;

        public DeletedUserCleanup(
            ILoggerService loggerService, 
            IEntityFinder entityFinder, 
            IAdDataAccessProvider adDataAccessProvider, 
            IAdTemporaryStorageProvider temporaryStorageProvider, 
            ISecureUserCredentialStorage credentialStorage, 
            IGarsaviaAlertQueue alertQueue, 
            IDateTimeProvider dateTimeProvider,
            ICompositeSettingsProvider settingsProvider
        ) {
            this.loggerService = loggerService;
            this.entityFinder = entityFinder;
            this.adDataAccessProvider = adDataAccessProvider;
            this.temporaryStorageProvider = temporaryStorageProvider;
            this.credentialStorage = credentialStorage;
            this.alertQueue = alertQueue;
            this.dateTimeProvider = dateTimeProvider;
            this.settingsProvider = settingsProvider;
        }

        public void RemoveUserArtifacts(string nativeGuid, string accountName) {
            // Logging falls back to the GUID when the account name is null, empty or whitespace;
            // for example, an account name of "  " logs the GUID instead.
            var displayName = !string.IsNullOrWhiteSpace(accountName) ? accountName : nativeGuid;
            loggerService.Warn($"The user {displayName} no longer exists. Cleaning up artifacts related to this user.");
            // Every removal step runs inside the credential lock for this GUID, so the credential
            // is deleted under the same lock as the rest of the cleanup.
            credentialStorage.PerformWithUserCredentialLock(nativeGuid, () =>
            {                
                // Order matters here. An exception from the compromised or monitored container
                // steps propagates and skips the later steps, including the credential delete.
                // Policy cleanup catches its own errors, so it never blocks the delete.
                this.RemoveFromCompromisedUsers(nativeGuid);
                this.RemoveFromMonitoredUsers(nativeGuid);
                this.RemoveFromMonitoredEntities(nativeGuid);
                credentialStorage.Delete(nativeGuid);
            });                           
        }
        
        public bool WasUserDeleted(string nativeGuid) {
            // Returns true exactly when the entity finder reports that the GUID does not exist.
            return !this.entityFinder.DoesUserExist(nativeGuid);
        }

        private void RemoveFromMonitoredUsers(string nativeGuid) {
            var monitoredUserContainer = AdContainerId.GarsaviaMonitoredUser(nativeGuid);
            // The existence check means release is only called for a user that actually has a
            // monitored-user container.
            if (this.adDataAccessProvider.ObjectExists(monitoredUserContainer.DistinguishedName.ToString())) {
                this.temporaryStorageProvider.ReleaseSpecifiedContainer(monitoredUserContainer.DistinguishedName.ToString());
            }
        }

        private void RemoveFromCompromisedUsers(string nativeGuid) {
            var compromisedUserContainer = AdContainerId.GarsaviaCompromisedUser(nativeGuid);
            if (this.adDataAccessProvider.ObjectExists(compromisedUserContainer.DistinguishedName.ToString())) {
                // The tracking record must be read before the container is released, because it
                // supplies the alert's name, email, detection date and policy.
                var compromiseTrackingRecord = this.adDataAccessProvider.ReadUrlPayload<CompromiseTrackingItem>(compromisedUserContainer.DistinguishedName.ToString());
                this.temporaryStorageProvider.ReleaseSpecifiedContainer(compromisedUserContainer.DistinguishedName.ToString());
                // The alert's account deletion date is the moment this cleanup runs, taken from
                // the date-time provider.
                alertQueue.EnqueueCompromiseResolvedUserDeletedAlert(compromiseTrackingRecord.CompromiseType, new GarsaviaSharedCode.Models.GarsaviaApi.AlertSubjectUserInfo() { 
                                                                                                                                                                    Username = compromiseTrackingRecord.AccountName,
                                                                                                                                                                    UserEmail = compromiseTrackingRecord.AccountEmail,
                                                                                                                                                                    DetectionDate = compromiseTrackingRecord.CompromiseDetectedAt,
                                                                                                                                                                    AccountDeletionDate = this.dateTimeProvider.Now,
                                                                                                                                                                    EffectivePolicyId = compromiseTrackingRecord.EffectivePolicyId,
                                                                                                                                                                    EffectivePolicyName = compromiseTrackingRecord.EffectivePolicyName
                                                                                                                                                                });
                // The queued resolution alerts are pushed at once, with a token that can never be
                // cancelled.
                this.alertQueue.PushResolutionAlertsToDacQueue(CancellationToken.None);
            }
        }

        private void RemoveFromMonitoredEntities(string nativeGuid) {
            try {
                var settings = this.settingsProvider.Load(true);

                bool wasModified = false;
                foreach (var monitoringPolicy in settings.SharedSettings.RawMonitoringPolicies) {
                    // Users is copied into a list so that matches can be removed. It is written
                    // back as a new array only when something was removed.
                    var monitoredUsers = monitoringPolicy.MonitoredUsers.Users.ToList();                    
                    // string.Equals on two strings compares ordinally and case-sensitively, so a
                    // GUID that differs only in letter case is left in place. Every matching entry
                    // in every policy is removed.
                    if(monitoredUsers.RemoveAll(x => string.Equals(x.NativeGuid, nativeGuid)) > 0) {
                        monitoringPolicy.MonitoredUsers.Users = monitoredUsers.ToArray();
                        wasModified = true;
                    }
                }
                
                // Settings are saved at most once, and only when some policy changed; if none did,
                // nothing is written.
                if (wasModified) {
                    // When the provider cannot save, the removal is only logged as a warning and
                    // the edited settings are dropped.
                    if (this.settingsProvider.CanSave()) {
                        this.loggerService.Info("Removing deleted user from monitored entities.");
                        this.settingsProvider.Save(settings);
                    } else {
                        this.loggerService.Warn("Cannot remove deleted user from monitored entities because this is an older version of Garsavia for Active Directory");
                    }
                }
                
            } catch (System.Exception error) {
                // Any failure in this step is logged and swallowed, so the credential delete in
                // RemoveUserArtifacts still runs.
                this.loggerService.Error(error, $"Error removing deleted user from monitored entities : {error}");
            }
        }
    }
}
