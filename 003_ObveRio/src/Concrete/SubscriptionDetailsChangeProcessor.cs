/*
 * Recalculates the delegate's user counts after a subscription plan change and publishes them when
 * they differ. SyncUserCountsIfNeeded decides whether to act: it loads the shared settings and
 * continues only if this machine is the current delegate and the change flags include Changed or
 * FirstSubscriptionSync. It then loads the delegate's stored counts and passes both to
 * UpdateUserCountsIfNeeded. That method derives the protected, unprotected, licensed and
 * unlicensed counts from the policy user count and the license plan, reports them if any differ,
 * and returns them. A non-null result triggers a license usage check, cancellation is checked
 * between steps, and exceptions are logged instead of propagated.
 */
using GarsaviaSharedCode.Abstract;
using ObveRio.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.EntitySearch.Enumeration;
using GarsaviaSharedCode.Models.Logging.Automation;
using System;
using System.Linq;
using System.Threading;

namespace ObveRio.Concrete
{
    public class SubscriptionDetailsChangeProcessor : ISubscriptionDetailsChangeProcessor
    {

        private readonly IReadOnlySharedSettingsProvider settingsProvider;
        private readonly ILoggerService logger;
        private readonly IMachinePersistentSettings machinePersistentSettings;
        private readonly ILicenseUsageChecker licenseUsageChecker;
        private readonly IUsageReporter usageReporter;
        private readonly IGarsaviaLicenseManager licenseManager;


        //////////////////////////////////////////////////////////////////////////////////
        public SubscriptionDetailsChangeProcessor(
            IReadOnlySharedSettingsProvider settingsProvider,
            ILoggerService logger,
            IMachinePersistentSettings machinePersistentSettings,
            ILicenseUsageChecker licenseUsageChecker,
            IUsageReporter usageReporter,
            IGarsaviaLicenseManager licenseManager)
        {
            this.settingsProvider = settingsProvider;
            this.logger = logger;
            this.machinePersistentSettings = machinePersistentSettings;
            this.licenseUsageChecker = licenseUsageChecker;
            this.usageReporter = usageReporter;
            this.licenseManager = licenseManager;
        }


        //////////////////////////////////////////////////////////////////////////////////
        public void SyncUserCountsIfNeeded(SubscriptionPlanChangedTypes changes, CancellationToken cancelToken)
        {
            try
            {
                var sharedSettings = settingsProvider.Load();

                // Null shared settings counts as "not the delegate", so the method logs a skip and
                // exits instead of failing.
                var isThisServerTheCurrentDelegate = sharedSettings?.IsMachineTheCurrentDelegate(machinePersistentSettings.MachineId) ?? false;
                if (!isThisServerTheCurrentDelegate)
                {
                    logger.Info(LogEventCategory.ForActiveDirectoryService,
                                LogEventFunctionalArea.DataSynchronization,
                               "Server is not currently the delegate. Skipping subscription details evaluation.");

                    logger.AutomationInfo(AutomationEventKind.SubscriptionUserCountUpdateSkipped, new
                    {
                        isThisServerTheCurrentDelegate
                    });

                    return;
                }

                // A cancelled run ends quietly here, with no completed or skipped automation
                // event.
                if (cancelToken.IsCancellationRequested)
                    return;



                // Only these two flags matter. A value carrying any other flags without either of
                // them takes the skip branch below.
                var hasActuallyChanged =
                            changes.HasFlag(SubscriptionPlanChangedTypes.Changed) ||
                            changes.HasFlag(SubscriptionPlanChangedTypes.FirstSubscriptionSync);

                if (!hasActuallyChanged)
                {
                    logger.Info(LogEventCategory.ForActiveDirectoryService,
                                LogEventFunctionalArea.DataSynchronization,
                               "No license related subscription details changed. Skipping subscription details evaluation.");


                    logger.AutomationInfo(AutomationEventKind.SubscriptionUserCountUpdateSkipped, new
                    {
                        changes
                    });

                    return;
                }


                logger.AutomationInfo(AutomationEventKind.SubscriptionUserCountCheckStarted);

                logger.Info(LogEventCategory.ForActiveDirectoryService,
                            LogEventFunctionalArea.DataSynchronization,
                           "License related subscription details  changed. Checking the state of license usage and user protection state.");


                // The delegate's counts are read separately from the shared settings loaded above.
                // The note below explains that the two can disagree, and the recalculation starts
                // from this copy.
                var existingDelegaeCounts = settingsProvider.LoadCurrentDelegateData();


                //Note: Current user counts of the delegate might differ from existing shared settings user counts. This is the prev scenario we are trying to resolve
                var updatedCountIfChanged = UpdateUserCountsIfNeeded(sharedSettings, existingDelegaeCounts, cancelToken);

                if (cancelToken.IsCancellationRequested)
                    return;

                // A null result means nothing changed, the inputs were missing, or the run was
                // cancelled. In those cases no license check runs, and the completed event records
                // a null change.
                if(updatedCountIfChanged != null)
                {
                    licenseUsageChecker.Check(); //show notification to PDC if license usage issues detected

                    logger.Info(LogEventCategory.ForActiveDirectoryService,
                                LogEventFunctionalArea.DataSynchronization,
                               "User counts have been changed.");
                }


                logger.AutomationInfo(AutomationEventKind.SubscriptionUserCountCheckCompleted, new
                {
                    change = updatedCountIfChanged
                });
            }
            catch (Exception ex)
            {
                // Failures from loading, calculating, reporting or the license check all end up
                // here. The caller never sees them, only the error log and the automation event.
                logger.Error(LogEventCategory.ForActiveDirectoryService,
                            LogEventFunctionalArea.DataSynchronization,
                            ex,
                           "Unable to handle subscription details change event.");


                logger.AutomationInfo(AutomationEventKind.SubscriptionUserCountCheckError, new
                {
                    error = ex
                });
            }

        }



        //////////////////////////////////////////////////////////////////////////////////
        private EnumeratedUserCounts UpdateUserCountsIfNeeded(
            GarsaviaForAdSharedSettings sharedSettings,
            GarsaviaAdCurrentDelegate existingDelegateCounts,
            CancellationToken cancelToken
            )
        {
            // Missing settings or missing delegate counts return null, which the caller treats the
            // same as "no change".
            if (sharedSettings == null || existingDelegateCounts?.UserCounts == null)
                return null;

            var newProtectedCount = 0;
            var newLicensedCount = 0;
            var unlicensedCount = 0;
            // The new values are written into this clone, and the clone is what gets compared,
            // reported and returned.
            var newUserCounts = existingDelegateCounts.UserCounts.Clone();

            // There are four cases, chosen by whether enforcement is on and whether
            // AvailableLicenseCount is -1. Only the enforced, limited case lets protection fall
            // below the policy user count.
            if (licenseManager.Plan.EnableLicenseEnforcement)
            {
                //employ full Garsavia protection scheme (protection filters AND available license probably are in effect)

                if (licenseManager.Plan.AvailableLicenseCount == -1)
                {
                    //assume no license limits in effect (presently we can't deduce this in the Free or Dev Edition, just rely on config settings)
                    newProtectedCount = newUserCounts.PolicyUserCount;
                    // A count of -1 is treated as unlimited, so every policy user is both licensed
                    // and protected.
                    newLicensedCount = newUserCounts.PolicyUserCount;
                    unlicensedCount = 0;
                }
                else
                {
                    //Note: The protected count should never /have/ to decrease as a result of this operation under normal circumstances
                    unlicensedCount = licenseManager.GetSubscriptionAvailableLicenseCountOverage(newUserCounts.PolicyUserCount);
                    // Example: PolicyUserCount 120 and an overage of 20 give 100 licensed users,
                    // 100 protected users and 20 unlicensed users.
                    newLicensedCount = newUserCounts.PolicyUserCount - unlicensedCount;
                    // With enforcement on, protection is tied to licensing, so unlicensed policy
                    // users end up unprotected.
                    newProtectedCount = newLicensedCount;
                }
            }
            else
            {
                //EnableLicenseEnforcement is OFF. No users will be considered licensed/unlicensed, only protected/unprotected.

                newProtectedCount = newUserCounts.PolicyUserCount;

                // With enforcement off, every policy user stays protected, and only the licensed
                // and unlicensed split depends on the plan's limit.
                if (licenseManager.Plan.AvailableLicenseCount == -1)
                {
                    //assume no license limits in effect (presently we can't deduce this in the Free or Dev Edition, just rely on config settings)
                    newLicensedCount = newUserCounts.PolicyUserCount;
                    unlicensedCount = 0;
                }
                else
                {
                    //Note: Shouldn't actually /have/ to decrease the licens count in this scenario, but the calculation is harmless
                    unlicensedCount = licenseManager.GetSubscriptionAvailableLicenseCountOverage(newUserCounts.PolicyUserCount);
                    // Example: PolicyUserCount 120 and an overage of 20 keep 120 users protected,
                    // with 100 licensed and 20 unlicensed.
                    newLicensedCount = newUserCounts.PolicyUserCount - unlicensedCount;
                }
            }


            // Every domain user who is not protected counts as unprotected. Example: a
            // TotalDomainUserCount of 500 with 100 protected gives 400 unprotected.
            var newUnprotectedCount = newUserCounts.TotalDomainUserCount - newProtectedCount;


            // Each of the four fields is compared with its stored value on its own. One difference
            // is enough to mark the counts as changed.
            var userCountsChanged = false;
            if (newProtectedCount != newUserCounts.ProtectedUserCount)
            {
                newUserCounts.ProtectedUserCount = newProtectedCount;
                userCountsChanged = true;
            }

            if (newUnprotectedCount != newUserCounts.UnprotectedUserCount)
            {
                newUserCounts.UnprotectedUserCount = newUnprotectedCount;
                userCountsChanged = true;
            }

            if (newLicensedCount != newUserCounts.LicensedUserCount)
            {
                newUserCounts.LicensedUserCount = newLicensedCount;
                userCountsChanged = true;
            }

            if (unlicensedCount != newUserCounts.UnlicensedUserCount)
            {
                newUserCounts.UnlicensedUserCount = unlicensedCount;
                userCountsChanged = true;
            }

            // Cancelling after the calculation throws the new values away without reporting them.
            if (cancelToken.IsCancellationRequested)
                return null;

            if(userCountsChanged)
            {
                // Only changed counts are reported, and the clone is returned so that the caller
                // runs the license usage check.
                usageReporter.ReportUserCountsIfDelegate(sharedSettings, newUserCounts, cancelToken);

                return newUserCounts;
            }

            return null;
        }
    }
}
