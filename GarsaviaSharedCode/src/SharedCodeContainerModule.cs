using Autofac;

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory.Services;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.E2E;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.ActiveDirectory.Services;
using GarsaviaSharedCode.Concrete.DataStorage.Local.Settings;
using GarsaviaSharedCode.Concrete.E2E;
using GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework;

namespace GarsaviaSharedCode
{
	/// <summary>
	/// Registers the shared library's services. Programs register their own and the stand-ins after it.
	/// </summary>
	public partial class SharedCodeContainerModule : Module
	{
		/// <summary>
		/// Autofac keeps the last registration of a service as its default. Anything a program
		/// registers after this module replaces the registration made here.
		/// </summary>
		protected override void Load(ContainerBuilder builder)
		{
			#region Framework wrappers

			builder.RegisterType<DateTimeProvider>().As<IDateTimeProvider>().SingleInstance();
			builder.RegisterType<FileOperations>().As<IFileOperations>().SingleInstance();
			// Resolved through Func<IManualResetEvent>: a new event each time.
			builder.RegisterType<ManualResetEventWrapper>().As<IManualResetEvent>().InstancePerDependency();

			#endregion // Framework wrappers

			// For a service registered by more than one of these calls, the later call wins. Keep
			// the order when moving registrations between them.
			RegisterDotNetFrameworkWrappers(builder);
			RegisterLicensingAndAlerts(builder);
			RegisterServiceInfrastructure(builder);
			RegisterDirectoryLogic(builder);
			RegisterSettings(builder);
			RegisterConsole(builder);
			RegisterPasswordChecks(builder);
			RegisterReporting(builder);
			RegisterPolicyEditing(builder);

			#region Logging and settings

			builder.RegisterType<LoggerService>().As<ILoggerService>().SingleInstance();
			builder.RegisterType<MachinePersistentSettings>().As<IMachinePersistentSettings>().SingleInstance();

			#endregion // Logging and settings

			#region Active Directory

			builder.RegisterType<DistinguishedNameResolver>().As<IDistinguishedNameResolver>().SingleInstance();

			#endregion // Active Directory

			#region E2E

			// A new client and a new listener for each user of them.
			builder.RegisterType<E2EClient>().As<IE2EClient>().InstancePerDependency();
			builder.RegisterType<E2ERequestListener>().As<IE2ERequestListener>().InstancePerDependency();

			#endregion // E2E
		}
	}
}
