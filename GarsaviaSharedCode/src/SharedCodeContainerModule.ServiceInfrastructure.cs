using Autofac;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Management;
using GarsaviaSharedCode.Abstract.Logging.Automation;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory.Management;
using GarsaviaSharedCode.Concrete.Logging.Automation;

namespace GarsaviaSharedCode
{
	public partial class SharedCodeContainerModule
	{
		#region Register service infrastructure

		/// <summary>
		/// Register the daemon scheduler, the health status and its checkers, the log archiver and the
		/// audit reporters.
		/// </summary>
		private static void RegisterServiceInfrastructure(ContainerBuilder builder)
		{
			// Each daemon sets its own schedule.
			builder.RegisterType<DelayIntervalDaemonScheduler>().As<IDelayIntervalDaemonScheduler>().InstancePerDependency();
			// One status for the process: the checkers feed it and the daemons read it.
			builder.RegisterType<ServiceHealthStatus>().AsSelf().As<IServiceHealthStatus>().As<IServiceHealthStatusReporter>().SingleInstance();
			builder.RegisterType<ExternalNetworkAccessChecker>().As<IExternalNetworkAccessChecker>().SingleInstance();
			builder.RegisterType<ActiveDirectoryAccessChecker>().As<IActiveDirectoryAccessChecker>().SingleInstance();
			builder.RegisterType<WebRequestEventNotifier>().As<IWebRequestEventNotifier>().SingleInstance();
			builder.RegisterType<LogArchiver>().As<ILogArchiver>().SingleInstance();
			builder.RegisterType<CrowdstrikeSiemReporter>().As<ICrowdstrikeSiemReporter>().SingleInstance();
			builder.RegisterType<AuditLogEntryApiReporter>().As<IAuditLogEntryApiReporter>().SingleInstance();
		}

		#endregion
	}
}
