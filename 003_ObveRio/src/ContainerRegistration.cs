using System;
using System.Collections.Generic;
using Autofac;

using ObveRio.Abstract;
using ObveRio.Concrete;
using ObveRio.Concrete.E2E.RequestProcessors;
using ObveRio.Concrete.RemoteCommandExecutors;
using ObveRio.Concrete.RequestProcessors;
using ObveRio.Concrete.ServiceDaemons;

using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.ActiveDirectory.Services;
using GarsaviaSharedCode.Abstract.E2E;
using GarsaviaSharedCode.Abstract.EntitySearch.Enumeration;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.E2E;
using GarsaviaSharedCode.Models.RemoteCommands;

using GarsaviaStubs.ActiveDirectory;
using GarsaviaStubs.GarsaviaApi;
using GarsaviaStubs.Windows;

namespace ObveRio
{
	/// <summary>
	/// Builds the one container for the service and keeps it in ContainerHolder, where code outside
	/// the container reaches it.
	/// </summary>
	public static class ContainerRegistration
	{
		/// <summary>
		/// Register all dependencies for the service, and build the container.
		/// </summary>
		public static IContainer RegisterServices()
		{
			ContainerBuilder builder = new ContainerBuilder();
			// Autofac lets the last registration for a service win, so the registrations below
			// replace any the shared module makes for the same interfaces.
			builder.RegisterModule<SharedCodeContainerModule>();
			RegisterStandIns(builder);
			RegisterCore(builder);
			RegisterRequestProcessors(builder);
			RegisterDaemons(builder);
			RegisterHandlers(builder);

			// Save container instance after build
			builder.RegisterBuildCallback(c =>
			{
				ContainerHolder.Container = c;
				// AdContainerId resolves names through this static resolver, so it must be set
				// before anything uses AdContainerId; build callbacks run inside Build, before the
				// container is returned.
				AdContainerId.NameResolver = c.Resolve<IDistinguishedNameResolver>();
			});

			return builder.Build();
		}

		#region Register Stand-ins

		/// <summary>
		/// Stand-ins for what lies outside the product (see README).
		/// </summary>
		private static void RegisterStandIns(ContainerBuilder builder)
		{
			builder.RegisterType<JsonDirectoryAdDataAccessProvider>().As<IAdDataAccessProvider>().SingleInstance();
			builder.RegisterType<GarsaviaApiClientStandIn>().As<IGarsaviaApiClient>().SingleInstance();
			builder.RegisterType<WindowsEventLogExporterStandIn>().As<IWindowsEventLogExporter>().SingleInstance();
			builder.RegisterType<WmiQueryProviderStandIn>().As<IWmiQueryProvider>().SingleInstance();
			// Per dependency, so each consumer gets its own controller.
			builder.RegisterType<NtdsServiceControllerStandIn>().As<GarsaviaSharedCode.Abstract.DotNetFramework.IServiceController>().InstancePerDependency();
		}

		#endregion // Register Stand-ins

		#region Register Core

		/// <summary>
		/// The core, the relay and the request handlers it creates per connection.
		/// </summary>
		private static void RegisterCore(ContainerBuilder builder)
		{
			// The core and relay live once per container.
			builder.RegisterType<ObveRioCore>().As<IObveRioCore>().SingleInstance();
			builder.RegisterType<ObveRioRelay>().As<IObveRioRelay>().SingleInstance();
			// A new handler per connection, through Func<IObveRioRequestHandler>.
			builder.RegisterType<ObveRioRequestHandler>().As<IObveRioRequestHandler>().InstancePerDependency();
			builder.RegisterType<CredStoreMigrator>().As<ICredStoreMigrator>().SingleInstance();
		}

		#endregion // Register Core

		#region Register Request processors

		/// <summary>
		/// Relay processors keyed by the request line, and the E2E processors keyed by command.
		/// </summary>
		private static void RegisterRequestProcessors(ContainerBuilder builder)
		{
			// The key is matched against the whole request line by string equality, so a
			// ServiceCommands value must equal the line exactly, case included.
			builder.RegisterType<ReportTelemetryRequestProcessor>().Keyed<IRequestProcessor>(ServiceCommands.ReportTelemetry).InstancePerDependency();
			builder.RegisterType<InitializeChangeNotifyRequestProcessor>().Keyed<IRequestProcessor>(ServiceCommands.InitializeChangeNotify).InstancePerDependency();
			builder.RegisterType<PasswordFilterRequestProcessor>().Keyed<IRequestProcessor>(ServiceCommands.PasswordFilter).InstancePerDependency();
			builder.RegisterType<ChangePasswordNotifyRequestProcessor>().Keyed<IRequestProcessor>(ServiceCommands.ChangePasswordNotify).InstancePerDependency();
			// Autofac's own Func<string, T> would pass the string to a constructor, so the lookup
			// by key is registered explicitly; an unknown request line gives null.
			builder.Register<Func<string, IRequestProcessor>>(c =>
			{
				// The context passed to a registration is only valid while it runs; a resolved
				// IComponentContext can be kept by the returned delegate.
				var context = c.Resolve<IComponentContext>();
				// Autofac keys can't be null, so a null line is looked up as an empty string
				// instead of throwing.
				return request => context.ResolveOptionalKeyed<IRequestProcessor>(request ?? string.Empty);
			});

			// Only RetrieveLogs has an executor; the lookup below uses ResolveKeyed, so any other
			// kind throws instead of giving null.
			builder.RegisterType<PullLogsCommandExecutor>().Keyed<IRemoteCommandExecutor>(RemoteCommandKind.RetrieveLogs).InstancePerDependency();
			builder.Register<Func<RemoteCommandKind, IRemoteCommandExecutor>>(c =>
			{
				var context = c.Resolve<IComponentContext>();
				return kind => context.ResolveKeyed<IRemoteCommandExecutor>(kind);
			});

			// Registered as themselves so the dictionary below can resolve them; a new command
			// needs a line here and an entry there.
			builder.RegisterType<E2ERequestProcessorGetServiceVersion>().AsSelf().InstancePerDependency();
			builder.RegisterType<E2ERequestProcessorRemoveCachedCredentials>().AsSelf().InstancePerDependency();
			builder.RegisterType<E2ERequestProcessorResetUserLastCheckTime>().AsSelf().InstancePerDependency();
			// No lifetime is set, so Autofac's default applies: each resolve builds a new
			// dictionary with new processors.
			builder.Register<IReadOnlyDictionary<E2ERequestCommand, IE2ERequestProcessor>>(c => new Dictionary<E2ERequestCommand, IE2ERequestProcessor>
			{
				{ E2ERequestCommand.GetServiceVersion, c.Resolve<E2ERequestProcessorGetServiceVersion>() },
				{ E2ERequestCommand.RemoveCachedCredentials, c.Resolve<E2ERequestProcessorRemoveCachedCredentials>() },
				{ E2ERequestCommand.ResetUserLastCPPCheckTime, c.Resolve<E2ERequestProcessorResetUserLastCheckTime>() },
			});
		}

		#endregion // Register Request processors

		#region Register Daemons

		/// <summary>
		/// The core starts the daemons in this order.
		/// </summary>
		private static void RegisterDaemons(ContainerBuilder builder)
		{
			// Autofac gives IEnumerable<IDaemon> in registration order, so moving a line here
			// changes the start order.
			builder.RegisterType<ServiceHealthDaemon>().As<IDaemon>().SingleInstance();
			builder.RegisterType<CredentialSynchronizationDaemon>().As<IDaemon>().SingleInstance();
			builder.RegisterType<RemoteOperationDaemon>().As<IDaemon>().SingleInstance();
			builder.RegisterType<TrashedContainerDisposalDaemon>().As<IDaemon>().SingleInstance();
			builder.RegisterType<LogCleanupDaemon>().As<IDaemon>().SingleInstance();
			builder.RegisterType<GarbageCollectionDaemon>().As<IDaemon>().SingleInstance();
		}

		#endregion // Register Daemons

		#region Register Handlers

		/// <summary>
		/// The service's other handlers. Those holding state shared between callers are single
		/// instances.
		/// </summary>
		private static void RegisterHandlers(ContainerBuilder builder)
		{
			builder.RegisterType<DomainControllerTelemetryReporter>().As<IDomainControllerTelemetryReporter>().SingleInstance();
			builder.RegisterType<TelemetryReporter>().As<ITelemetryReporter>().SingleInstance();
			builder.RegisterType<ServiceHealthMonitor>().As<IServiceHealthMonitor>().SingleInstance();
			builder.RegisterType<ServiceHeartbeatProvider>().As<IServiceHeartbeatProvider>().SingleInstance();
			builder.RegisterType<ServerHealthDataSynchronizer>().As<IServerHealthDataSynchronizer>().SingleInstance();
			builder.RegisterType<FilterLogIngester>().As<IFilterLogIngester>().SingleInstance();
			builder.RegisterType<LicenseUsageChecker>().As<ILicenseUsageChecker>().SingleInstance();
			builder.RegisterType<LicenseStatusSynchronizer>().As<ILicenseStatusSynchronizer>().SingleInstance();
			builder.RegisterType<SubscriptionDetailsChangeProcessor>().As<ISubscriptionDetailsChangeProcessor>().SingleInstance();
			builder.RegisterType<UsageReporter>().As<IUsageReporter>().SingleInstance();
			builder.RegisterType<TrashedContainerDisposer>().As<ITrashedContainerDisposer>().SingleInstance();
			builder.RegisterType<OrphanedCredentialCacheEntryCleaner>().As<IOrphanedCredentialCacheEntryCleaner>().SingleInstance();
			builder.RegisterType<CredentialCacheRebuilder>().As<ICredentialCacheRebuilder>().SingleInstance();
			builder.RegisterType<DeletedUserCleanup>().As<IDeletedUserCleanup>().SingleInstance();
			builder.RegisterType<PasswordChangeServerNotifier>().As<IPasswordChangeServerNotifier>().SingleInstance();
			builder.RegisterType<ServerResyncProcessor>().As<IServerResyncProcessor>().SingleInstance();
			builder.RegisterType<GarsaviaAlertQueue>().As<IGarsaviaAlertQueue>().SingleInstance();
			builder.RegisterType<GarsaviaAlertQueueDataAccess>().As<IGarsaviaAlertQueueDataAccess>().SingleInstance();
			builder.RegisterType<RemoteCommandQueueProcessor>().As<IRemoteCommandQueueProcessor>().SingleInstance();
			// Per dependency: each consumer gets its own enumerator, unlike the shared handlers
			// around it.
			builder.RegisterType<CpmMonitoredUserEnumerator>().As<ICpmMonitoredUserEnumerator>().InstancePerDependency();
			builder.RegisterType<CompromiseRemediationProvider>().As<ICompromiseRemediationProvider>().SingleInstance();
			builder.RegisterType<DelayedRemediationCompromiseChecker>().As<IDelayedRemediationCompromiseChecker>().SingleInstance();
			builder.RegisterType<UserCredentialChecker>().As<IUserCredentialChecker>().SingleInstance();
			builder.RegisterType<DelayedRemediationProcessor>().As<IDelayedRemediationProcessor>().SingleInstance();
		}

		#endregion // Register Handlers
	}
}
