using Autofac;

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Management;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.DataStorage;
using GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory.Management;
using GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Concrete.DataStorage.Local;

namespace GarsaviaSharedCode
{
	public partial class SharedCodeContainerModule
	{
		#region Settings

		/// <summary>
		/// Register the settings providers, their monitor and validators. A program may register its own
		/// DataCachingPolicy after the module.
		/// </summary>
		private static void RegisterSettings(ContainerBuilder builder)
		{
			// In Autofac the last registration of a service is its default. A DataCachingPolicy
			// registered after the module therefore replaces this one everywhere.
			builder.RegisterType<DataCachingPolicy>().AsSelf().SingleInstance();
			builder.RegisterType<CompositeSettingsProvider>().As<ICompositeSettingsProvider>().SingleInstance();
			builder.RegisterType<ReadOnlySharedSettingsProvider>().As<IReadOnlySharedSettingsProvider>().SingleInstance();
			builder.RegisterType<GarsaviaSettingsChangeMonitor>().As<IGarsaviaSettingsChangeMonitor>().SingleInstance();
			builder.RegisterType<ConfigurationValidator>().As<IConfigurationValidator>().SingleInstance();
			builder.RegisterType<DomainMixedGarsaviaForAdVersionsValidator>().As<IDomainMixedGarsaviaForAdVersionsValidator>().SingleInstance();
			builder.RegisterType<DataCacheItemInvalidator>().As<IDataCacheItemInvalidator>().SingleInstance();
			builder.RegisterType<TestingModeAdjustedValueProvider>().As<ITestingModeAdjustedValueProvider>().SingleInstance();
		}

		#endregion
	}
}
