using Autofac;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.CredentialManagement.Sync;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.EntitySearch;
using GarsaviaSharedCode.Abstract.EntitySearch.Enumeration;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.ActiveDirectory;
using GarsaviaSharedCode.Concrete.CredentialManagement.Sync;
using GarsaviaSharedCode.Concrete.DataStorage.Local;
using GarsaviaSharedCode.Concrete.EntitySearch;
using GarsaviaSharedCode.Concrete.EntitySearch.Enumeration;

namespace GarsaviaSharedCode
{
	public partial class SharedCodeContainerModule
	{
		#region Register directory logic

		/// <summary>
		/// Register the logic above the directory seam: containers, user lookups and enumeration, the
		/// credential cache and its sync. The skipped-object reporter is new for each user of it, as each job keeps its own list.
		/// </summary>
		private static void RegisterDirectoryLogic(ContainerBuilder builder)
		{
			// InstancePerDependency: every class that takes one gets its own instance, so no state
			// is shared between them.
			builder.RegisterType<AdAccessIssueStatusReporter>().As<IAdAccessIssueStatusReporter>().InstancePerDependency();
			builder.RegisterType<AdDataAccessSessionManager>().As<IAdDataAccessSessionManager>().SingleInstance();
			builder.RegisterType<AdTemporaryStorageProvider>().As<IAdTemporaryStorageProvider>().SingleInstance();
			builder.RegisterType<CustomAdContainerInitializer>().As<ICustomAdContainerInitializer>().SingleInstance();
			builder.RegisterType<ActiveDirectoryUserLoader>().As<IActiveDirectoryUserLoader>().SingleInstance();
			builder.RegisterType<EntityFinder>().As<IEntityFinder>().SingleInstance();
			// Registered only as itself. It has to be taken by its class, as no interface resolves
			// to it.
			builder.RegisterType<MonitoredUserEnumerator>().AsSelf().SingleInstance();
			builder.RegisterType<StorageFilenameGenerator>().As<IStorageFilenameGenerator>().SingleInstance();
			builder.RegisterType<SecureUserCredentialStorage>().As<ISecureUserCredentialStorage>().SingleInstance();
			// A new synchronization provider for each user of it.
			builder.RegisterType<CredentialSynchronizationProvider>().As<ICredentialSynchronizationProvider>().InstancePerDependency();
			builder.RegisterType<ActiveDirectoryPasswordChangeDeltaProcessor>().As<IActiveDirectoryPasswordChangeDeltaProcessor>().SingleInstance();
			builder.RegisterType<ActiveDirectoryPasswordChangeFullSyncProcessor>().As<IActiveDirectoryPasswordChangeFullSyncProcessor>().SingleInstance();
			// A new provider for each user of it.
			builder.RegisterType<DailyLicenseUsersProvider>().As<IDailyLicenseUsersProvider>().InstancePerDependency();
		}

		#endregion
	}
}
