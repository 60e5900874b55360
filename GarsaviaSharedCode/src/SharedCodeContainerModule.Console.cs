using Autofac;

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Abstract.EntitySearch.Enumeration;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.ActiveDirectory;
using GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Concrete.EntitySearch.Enumeration;
using GarsaviaSharedCode.Concrete.WebComms;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode
{
	public partial class SharedCodeContainerModule
	{
		#region Console

		/// <summary>
		/// Register what the console's main window, Dashboard and System Health use. The notifiers and
		/// the health reader are one per program, so that all listeners hear the same events.
		/// </summary>
		private static void RegisterConsole(ContainerBuilder builder)
		{
			builder.RegisterType<AssemblyFileVersionExtractor>().As<IAssemblyFileVersionExtractor>().SingleInstance();
			builder.RegisterType<MouseMover>().As<IMouseMover>().SingleInstance();
			builder.RegisterType<UrlOpener>().As<IUrlOpener>().SingleInstance();
			builder.RegisterType<WebHelpDocOpener>().As<IOpener<WebHelpDocsType>>().SingleInstance();
			builder.RegisterType<TerminationNotifier>().As<ITerminationNotifier>().SingleInstance();
			builder.RegisterType<SecurityProblemNotifier>().As<ISecurityProblemNotifier>().SingleInstance();
			// Registered as itself too. Taking ServerHealthDataReader by its class gives the same
			// single instance as IServerHealthDataReader.
			builder.RegisterType<ServerHealthDataReader>().AsSelf().As<IServerHealthDataReader>().SingleInstance();
			builder.RegisterType<UniqueIdGenerator>().As<IUniqueIdGenerator>().SingleInstance();
			// Unlike the rest of this method, each resolve gets a new CompromisedUserLoader.
			builder.RegisterType<CompromisedUserLoader>().As<ICompromisedUserLoader>().InstancePerDependency();
		}

		#endregion
	}
}
