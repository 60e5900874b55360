using Autofac;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Management;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory.Management;

namespace GarsaviaSharedCode
{
	public partial class SharedCodeContainerModule
	{
		#region Register licensing and alerts

		/// <summary>
		/// Register the licence manager, the key validator, the alert sender and the deferred API call
		/// queue. The manager keeps the last synced status and the queue its lock, so one of each.
		/// </summary>
		private static void RegisterLicensingAndAlerts(ContainerBuilder builder)
		{
			builder.RegisterType<GarsaviaLicenseManager>().As<IGarsaviaLicenseManager>().SingleInstance();
			builder.RegisterType<ApiKeyValidator>().As<IApiKeyValidator>().SingleInstance();
			builder.RegisterType<DeferredApiCallProvider>().AsSelf().As<IDeferredApiCallProvider>().SingleInstance();
			builder.RegisterType<GarsaviaAlertSender>().As<IGarsaviaAlertSender>().SingleInstance();
		}

		#endregion
	}
}
