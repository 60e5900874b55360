using System;
using System.Threading;
using ObveRio.Abstract;
using ObveRio.Concrete.RequestProcessors.Base;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.CredentialManagement;
using GarsaviaSharedCode.Models;

namespace ObveRio.Concrete.RequestProcessors
{
    /// <summary>
    /// Passes a password change that the password filter saw on to the other servers: the user's
    /// credentials, with the NT hash the directory now holds, as the credential sync reads it.
    /// </summary>
    public class ChangePasswordNotifyRequestProcessor : PasswordFilterRequestProcessorBase
    {
        private readonly IActiveDirectoryUserCredentialBuilder credentialBuilder;

        private readonly Func<IAdAccessIssueStatusReporter> statusReporterFactory;

        private readonly IAdDataAccessProvider adDataAccessProvider;

        private readonly IPasswordChangeServerNotifier serverNotifier;

        public ChangePasswordNotifyRequestProcessor(IServiceHealthStatus healthStatus, ILoggerService loggerService,
            IActiveDirectoryUserCredentialBuilder credentialBuilder, Func<IAdAccessIssueStatusReporter> statusReporterFactory,
            IAdDataAccessProvider adDataAccessProvider, IPasswordChangeServerNotifier serverNotifier)
            : base(healthStatus, loggerService)
        {
            this.credentialBuilder = credentialBuilder;
            this.statusReporterFactory = statusReporterFactory;
            this.adDataAccessProvider = adDataAccessProvider;
            this.serverNotifier = serverNotifier;
        }

        /// <summary>
        /// User name, relative id, new password.
        /// </summary>
        protected override int ValueCount => 3;

        protected override string Process(string[] values, CancellationToken cancelToken)
        {
            var credentials = this.credentialBuilder.BuildBySamAccountNameUpnOrNativeGuid(values[0], this.statusReporterFactory());
            string hash = null;
            if (credentials == null || !this.adDataAccessProvider.ReadUserPasswordHashes(cancelToken).TryGetValue(credentials.NativeGuid, out hash) || hash == null)
            {
                this.Logger.Warn(LogEventCategory.RemoteProcedureCall, LogEventFunctionalArea.DataSynchronization,
                    $"The password change of {values[0]} is not passed on: the user or the user's password hash was not found.");
                return "SERVICE OK";
            }

            credentials.NtHash = hash.ToLowerInvariant();
            this.serverNotifier.Notify(credentials, cancelToken);
            return "SERVICE OK";
        }
    }
}
