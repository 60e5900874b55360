using System;
using System.Linq;
using System.Threading;
using ObveRio.Concrete.RequestProcessors.Base;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.CredentialManagement;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Concrete.EntitySearch.Enumeration;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.PolicyEnforcement;

namespace ObveRio.Concrete.RequestProcessors
{
    /// <summary>
    /// Screens a new password for the password filter, as the console's Testing page checks one: the
    /// user is looked up, and the password is checked against the user's policy when that policy screens
    /// the operation. An unknown user, a user under no policy, or an operation the policy does not screen
    /// is let through unchecked.
    /// </summary>
    public class PasswordFilterRequestProcessor : PasswordFilterRequestProcessorBase
    {
        private readonly IActiveDirectoryUserCredentialBuilder credentialBuilder;

        private readonly IActiveDirectoryPasswordChecker passwordChecker;

        private readonly MonitoredUserEnumerator userEnumerator;

        private readonly Func<IAdAccessIssueStatusReporter> statusReporterFactory;

        private readonly ICompositeSettingsProvider settingsProvider;

        public PasswordFilterRequestProcessor(IServiceHealthStatus healthStatus, ILoggerService loggerService,
            IActiveDirectoryUserCredentialBuilder credentialBuilder, IActiveDirectoryPasswordChecker passwordChecker,
            MonitoredUserEnumerator userEnumerator, Func<IAdAccessIssueStatusReporter> statusReporterFactory,
            ICompositeSettingsProvider settingsProvider)
            : base(healthStatus, loggerService)
        {
            this.credentialBuilder = credentialBuilder;
            this.passwordChecker = passwordChecker;
            this.userEnumerator = userEnumerator;
            this.statusReporterFactory = statusReporterFactory;
            this.settingsProvider = settingsProvider;
        }

        /// <summary>
        /// Account name, full name, new password, and the set operation: 1 for a reset by an
        /// administrator, 0 for a change by the user.
        /// </summary>
        protected override int ValueCount => 4;

        protected override string Process(string[] values, CancellationToken cancelToken)
        {
            string accountName = values[0];
            bool isReset = values[3] == "1";
            var settings = this.settingsProvider.Load();
            var statusReporter = this.statusReporterFactory();
            statusReporter.Begin(AdAccessSource.TestPasswordLookup);
            var user = this.credentialBuilder.BuildBySamAccountNameUpnOrNativeGuid(accountName, statusReporter);
            var policy = user == null ? null : this.userEnumerator.FindEffectivePolicy(settings.SharedSettings, user.NativeGuid, statusReporter, cancelToken);
            statusReporter.End();

            var rules = policy?.PasswordPolicy;
            if (rules == null || !rules.EnforceOnPasswordChange || isReset && !rules.EnforceOnPasswordReset)
            {
                this.Logger.Info(LogEventCategory.RemoteProcedureCall, LogEventFunctionalArea.PasswordMonitoring,
                    $"The password {(isReset ? "reset" : "change")} of {accountName} is not screened: "
                    + (user == null ? "no such user." : policy == null ? "the user is under no enabled policy." : $"the policy '{policy.DisplayName}' does not screen it."));
                return "SERVICE OK";
            }

            user.Password = values[2];
            var result = this.passwordChecker.CheckPasswordOperation(new CheckPasswordOperationContext(settings, policy, user, null, false, false));
            return result.MatchResults?.Any() == true ? "SERVICE REJECT: " + string.Join(", ", result.MatchResults) : "SERVICE OK";
        }
    }
}
