using Autofac;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework;

namespace GarsaviaSharedCode
{
	public partial class SharedCodeContainerModule : Module
	{
		#region Register .NET framework wrappers

		/// <summary>
		/// Register the wrappers over the .NET framework against their interfaces. The types that
		/// the parts take as Func&lt;T&gt; get a new instance per use.
		/// </summary>
		private static void RegisterDotNetFrameworkWrappers(ContainerBuilder builder)
		{
			// One tracker for the whole process, so WaitForAll sees every task the factory made.
			builder.RegisterType<TaskTracker>().AsSelf().As<ITaskTracker>().SingleInstance();
			builder.RegisterType<TaskFactory>().As<ITaskFactory>().SingleInstance();
			builder.RegisterType<UnexpectedErrorHandler>().As<IUnexpectedErrorHandler>().SingleInstance();
			builder.RegisterType<WaitService>().As<IWaitService>().SingleInstance();
			builder.RegisterType<SocketFactory>().As<ISocketFactory>().SingleInstance();
			builder.RegisterType<StreamReaderFactory>().As<IStreamReaderFactory>().SingleInstance();
			builder.RegisterType<StreamWriterFactory>().As<IStreamWriterFactory>().SingleInstance();
			builder.RegisterType<DnsWrapper>().As<IDns>().SingleInstance();
			builder.RegisterType<RegistryOperations>().As<IRegistryOperations>().SingleInstance();
			builder.RegisterType<ZipArchiveProvider>().As<IZipArchiveProvider>().SingleInstance();
			builder.RegisterType<StopwatchWrapper>().As<IStopwatch>().InstancePerDependency();
			builder.RegisterType<MutexWrapper>().As<IMutex>().InstancePerDependency();
			builder.RegisterType<ServiceControllerWrapper>().As<IServiceController>().InstancePerDependency();
			builder.RegisterType<ExternalProcessRunner>().As<IExternalProcessRunner>().InstancePerDependency();
		}

		#endregion
	}
}
