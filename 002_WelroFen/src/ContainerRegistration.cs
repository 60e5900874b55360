/*
 * Builds the Autofac container for the command line tool. Each verb's options type and handler are
 * registered as collections, which the parser and processor singletons take whole, and shared
 * services come from the shared module. A callback that runs after the build publishes the
 * container and a resolved name resolver through static members.
 */
using Autofac;

using WelroFen.Abstract;
using WelroFen.Concrete;
using WelroFen.Concrete.Commands;
using WelroFen.Models.CommandOptions;

using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract.ActiveDirectory.Services;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;

namespace WelroFen
{
	public static class ContainerRegistration
	{
        /// <summary>
        /// Register all dependencies for the command line application, and build the container.
        /// </summary>
        public static IContainer RegisterServices()
		{
			ContainerBuilder builder = new ContainerBuilder();
			RegisterCommandOptions(builder);
			RegisterCommandHandlers(builder);
			builder.RegisterType<CommandLineParser>().As<ICommandLineParser>().SingleInstance();
			builder.RegisterType<CommandProcessor>().As<ICommandProcessor>().SingleInstance();
			// Because it is registered after the shared module, this provider is the one Autofac
			// resolves for that interface, even if the module also registers one.
			builder.RegisterModule<SharedCodeContainerModule>();
			// Stand-in for the domain controller, which the name resolver reads (see README).
			builder.RegisterType<GarsaviaStubs.ActiveDirectory.JsonDirectoryAdDataAccessProvider>().As<GarsaviaSharedCode.Abstract.ActiveDirectory.IAdDataAccessProvider>().SingleInstance();

			// Save container instance after build
			builder.RegisterBuildCallback(c =>
			{
				// The container is stored for static access; the same container is also returned
				// below and disposed by the caller.
				ContainerHolder.Container = c;
				AdContainerId.NameResolver = c.Resolve<IDistinguishedNameResolver>();
			});

			return builder.Build();
		}

		#region Register Command handlers

		/// <summary>
		/// Register concrete command options against abstract.
		/// </summary>
		private static void RegisterCommandOptions(ContainerBuilder builder)
		{
			// Only the runtime types matter here: the parser turns each one into a verb, so a verb
			// missing from this list cannot be parsed.
			builder.RegisterType<GetConsoleVersionOptions>().As<ICommandOptions>().InstancePerDependency();
			builder.RegisterType<GetServiceVersionOptions>().As<ICommandOptions>().InstancePerDependency();
			builder.RegisterType<RemoveCachedCredsOptions>().As<ICommandOptions>().InstancePerDependency();
			builder.RegisterType<ResetUserLastCheckTimeOptions>().As<ICommandOptions>().InstancePerDependency();
		}

        /// <summary>
        /// Register concrete command handlers against abstract.
        /// </summary>
        private static void RegisterCommandHandlers(ContainerBuilder builder)
		{
			// The processor matches handlers to parsed options by type name, so each options type
			// above needs a handler here, or execution returns 2.
			builder.RegisterType<GetConsoleVersionCommand>().As<ICommandHandler>().InstancePerDependency();
			builder.RegisterType<GetServiceVersionCommand>().As<ICommandHandler>().InstancePerDependency();
            builder.RegisterType<RemoveCachedCredsCommand>().As<ICommandHandler>().InstancePerDependency();
            builder.RegisterType<ResetUserLastCheckTimeCommand>().As<ICommandHandler>().InstancePerDependency();
		}

		#endregion // Register Command handlers
    }
}
