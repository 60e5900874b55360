using Autofac;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.CredentialManagement;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.PolicyEnforcement;
using GarsaviaSharedCode.Concrete.ActiveDirectory;
using GarsaviaSharedCode.Concrete.CredentialManagement;
using GarsaviaSharedCode.Concrete.PolicyEnforcement;
using GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework;

namespace GarsaviaSharedCode
{
	public partial class SharedCodeContainerModule
	{
		#region Register password checks

		/// <summary>
		/// Register the password checker with the user lookup and reason translation it needs, and the
		/// background worker it runs on in the console (a new one for each test).
		/// </summary>
		private static void RegisterPasswordChecks(ContainerBuilder builder)
		{
			builder.RegisterType<ActiveDirectoryPasswordChecker>().As<IActiveDirectoryPasswordChecker>().InstancePerDependency();
			builder.RegisterType<ActiveDirectoryUserCredentialBuilder>().As<IActiveDirectoryUserCredentialBuilder>().SingleInstance();
			builder.RegisterType<PasswordRejectionReasonTranslator>().As<IPasswordRejectionReasonTranslator>().SingleInstance();
			builder.RegisterType<BackgroundWorkerWrapper>().As<IBackgroundWorker>().InstancePerDependency().ExternallyOwned();
		}

		#endregion // Register password checks
	}
}
