using System;
using Autofac;

using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Concrete.E2E;
using ZalroLia.Concrete.UIControllers;
using ZalroLia.Concrete.Validators;
using ZalroLia.Dialogs;
using ZalroLia.Models;
using ZalroLia.Pages;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.Csv;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess;
using ZalroLia.Abstract.UIControllers.Reporting;
using ZalroLia.Abstract.UIControllers.Reporting.Reports;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User;
using ZalroLia.Abstract.UIViews.Reporting;
using ZalroLia.Abstract.UIViews.Reporting.Reports.Base;
using ZalroLia.Concrete.ReportingSupport;
using ZalroLia.Concrete.ReportingSupport.Csv;
using ZalroLia.Concrete.ReportingSupport.ReportDataAccess;
using ZalroLia.Concrete.ReportingSupport.ReportDataAccess.SqlHandling;
using ZalroLia.Concrete.UIControllers.Reporting;
using ZalroLia.Concrete.UIControllers.Reporting.Reports;
using ZalroLia.Concrete.UIControllers.Reporting.Reports.User;
using ZalroLia.Models.Reporting;
using ZalroLia.Pages.ContentControls.Reporting.Reports;
using ZalroLia.Pages.ContentControls.Reporting.Reports.User;
using ZalroLia.Wizard;
using ZalroLia.Wizard.ContentPages;

using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Abstract.ActiveDirectory.Services;
using GarsaviaSharedCode.Concrete.DataStorage;
using GarsaviaSharedCode.Models.ActiveDirectory;

namespace ZalroLia
{
	/// <summary>
	/// Builds the console's Autofac container and publishes it through ContainerHolder. Pages,
	/// dialogs and their controllers are ExternallyOwned throughout, so whoever resolves one must
	/// dispose it.
	/// </summary>
	public static class ContainerRegistration
	{
		/// <summary>
		/// Register all dependencies for the console, and build the container.
		/// </summary>
		public static IContainer RegisterServices()
		{
			ContainerBuilder builder = new ContainerBuilder();
			// The shared module goes first. Autofac resolves a service to its last registration,
			// so the two registrations below take precedence over any the module makes for the
			// same services.
			builder.RegisterModule<SharedCodeContainerModule>();
			// Stand-ins for the domain controller and the vendor's cloud API (see README).
			builder.RegisterType<GarsaviaStubs.ActiveDirectory.JsonDirectoryAdDataAccessProvider>().As<GarsaviaSharedCode.Abstract.ActiveDirectory.IAdDataAccessProvider>().SingleInstance();
			builder.RegisterType<GarsaviaStubs.GarsaviaApi.GarsaviaApiClientStandIn>().As<GarsaviaSharedCode.Abstract.WebComms.IGarsaviaApiClient>().SingleInstance();

			// The order of these calls matters only where two of them register the same service,
			// in which case the later one wins.
			RegisterServicesOfTheConsole(builder);
			RegisterPages(builder);
			RegisterDialogs(builder);
			RegisterMainWindow(builder);
			RegisterSettingsPages(builder);
			RegisterReporting(builder);
			RegisterSetupWizard(builder);
			RegisterMonitoringPolicies(builder);

			// Save container instance after build
			builder.RegisterBuildCallback(c =>
			{
				// Runs once, after Build and before RegisterServices returns; code that uses these
				// two holders earlier does not get this container or resolver.
				ContainerHolder.Container = c;
				// Resolved from the root scope during Build, so IDistinguishedNameResolver must be
				// resolvable by then or Build throws.
				AdContainerId.NameResolver = c.Resolve<IDistinguishedNameResolver>();
			});

			return builder.Build();
		}

		#region Register console services

		/// <summary>
		/// Services that live as long as the console: one handler, one message box provider, one
		/// key status and one set of dismissed alerts.
		/// </summary>
		private static void RegisterServicesOfTheConsole(ContainerBuilder builder)
		{
			// One instance each for the whole console, so their state is shared by every page.
			builder.RegisterType<SecurityProblemHandler>().As<ISecurityProblemHandler>().SingleInstance();
			builder.RegisterType<MessageBoxProvider>().As<IMessageBoxProvider>().SingleInstance();
			builder.RegisterType<VolatileAppState>().As<IVolatileAppState>().SingleInstance();
			builder.RegisterType<HealthAlertDismissal>().As<IHealthAlertDismissal>().SingleInstance();
			// A new instance for every resolve.
			builder.RegisterType<ServerRemover>().As<IServerRemover>().InstancePerDependency();
			builder.RegisterType<ConsoleStartupPrerequisiteChecker>().As<IConsoleStartupPrerequisiteChecker>().InstancePerDependency();
			// Exposed as the DataCachingPolicy base class, so every consumer of that type gets
			// this console policy, one instance for all.
			builder.RegisterType<ConsoleDataCachingPolicy>().As<DataCachingPolicy>().SingleInstance();
			builder.RegisterType<TooltipManager>().As<ITooltipManager>().InstancePerDependency();
			builder.RegisterType<SaveFileDialogProvider>().As<ISaveFileDialogProvider>().InstancePerDependency();
			// A new validator for each controller that takes one.
			builder.RegisterType<ProductSubscriptionContentValidator>().As<IPageLicenseContentValidator>().InstancePerDependency();
			builder.RegisterType<MonitoringPolicyContentValidator>().As<IPagePolicyContentValidator>().InstancePerDependency();
			builder.RegisterType<E2ERequestProcessorGetVersion>().AsSelf().InstancePerDependency();
		}

		#endregion // Register console services

		#region Register pages

		/// <summary>
		/// The main form and the menu pages with their controllers. Pages and controllers are owned by
		/// whoever shows them (the main form disposes the page, the page its controller), so the
		/// container does not hold on to them.
		/// </summary>
		private static void RegisterPages(ContainerBuilder builder)
		{
			builder.RegisterType<MainForm>().AsSelf().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<MainFormController>().As<IMainFormController>().InstancePerDependency().ExternallyOwned();

			// Keyed only: pages are reached through the page factory with a PageContentType, not
			// as a plain IContentPage.
			builder.RegisterType<DashboardPage>().Keyed<IContentPage>(PageContentType.Dashboard).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<DashboardPageController>().As<IDashboardPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<SystemHealthPage>().Keyed<IContentPage>(PageContentType.SystemHealth).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<SystemHealthPageController>().As<ISystemHealthPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<ServerHealthWidget>().As<IServerHealthWidgetView>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<ServerHealthWidgetController>().As<IServerHealthWidgetController>().InstancePerDependency().ExternallyOwned();

			// The page factory picks the page by its type; Autofac's own Func<T1, TResult> would pass
			// the value to a constructor instead.
			builder.Register<Func<PageContentType, IContentPage>>(c =>
			{
				// The context passed to a registration delegate is only valid during that resolve;
				// resolving IComponentContext gives one that the returned function can keep.
				var context = c.Resolve<IComponentContext>();
				// ResolveKeyed throws for a PageContentType that has no registered page.
				return pageType => context.ResolveKeyed<IContentPage>(pageType);
			});
		}

		#endregion // Register pages

		#region Register dialogs

		/// <summary>
		/// The custom message boxes with their controllers; each box is disposed after it closes.
		/// </summary>
		private static void RegisterDialogs(ContainerBuilder builder)
		{
			builder.RegisterType<MessageBoxWithScrollingArea>().As<IMessageBoxWithScrollingAreaView>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<MessageBoxWithScrollingAreaController>().As<IMessageBoxWithScrollingAreaController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<MessageBoxInsufficientLicense>().As<IMessageBoxInsufficientLicenseView>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<MessageBoxInsufficientLicenseController>().As<IMessageBoxInsufficientLicenseController>().InstancePerDependency().ExternallyOwned();
		}

		#endregion // Register dialogs

		#region Register main window

		/// <summary>
		/// The update check stand-in (no update channel), and the health reader told which alerts the
		/// user dismissed, so the badge leaves them out.
		/// </summary>
		private static void RegisterMainWindow(ContainerBuilder builder)
		{
			builder.RegisterType<GarsaviaStubs.Upgrade.UpgradeProviderStandIn>().As<IUpgradeProvider>().SingleInstance();
			// Runs after Build and hands the reader the dismissal service's method, bound to its
			// single instance, so every dismissal made in the console reaches the reader.
			builder.RegisterBuildCallback(c => c.Resolve<ServerHealthDataReader>().IsAlertDismissed = c.Resolve<IHealthAlertDismissal>().IsAlertDismissed);
		}

		#endregion // Register main window

		#region Register settings, subscription and test pages

		/// <summary>
		/// General Settings, Product Subscription and Testing with their controllers, keyed for the
		/// page factory; the validator of the notification addresses is used by type.
		/// </summary>
		private static void RegisterSettingsPages(ContainerBuilder builder)
		{
			builder.RegisterType<GeneralSettingsPage>().Keyed<IContentPage>(PageContentType.GeneralSettings).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<GeneralSettingsPageController>().As<IGeneralSettingsPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<ProductSubscriptionPage>().Keyed<IContentPage>(PageContentType.ProductSubscription).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<ProductSubscriptionPageController>().As<IProductSubscriptionPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<TestPage>().Keyed<IContentPage>(PageContentType.Testing).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<TestPageController>().As<ITestPageController>().InstancePerDependency().ExternallyOwned();
			// Registered by concrete type only, so it is resolved as
			// AdminNotificationSettingsContentValidator, not through an interface.
			builder.RegisterType<AdminNotificationSettingsContentValidator>().AsSelf().InstancePerDependency();
		}

		#endregion // Register settings, subscription and test pages

		#region Register reporting

		/// <summary>
		/// The Reporting page, one view per report type (keyed by ConsoleReportType, made by the report
		/// view factory) with its controller, and what the reports read and write: one report cache for
		/// the console, its SQL handlers and writers, the cache builder, the CSV writer, the progress and
		/// compromised-user dialogs.
		/// </summary>
		private static void RegisterReporting(ContainerBuilder builder)
		{
			// One cache and one cache builder for the whole console, shared by every report view.
			builder.RegisterType<UserReportDataCache>().As<IUserReportDataCache>().SingleInstance();
			builder.RegisterType<UserReportDataCacheBuilder>().As<IUserReportDataCacheBuilder>().SingleInstance();
			builder.RegisterType<UserReportCacheWriter>().As<IUserReportCacheWriter>().InstancePerDependency();
			builder.RegisterType<ReportDataCacheStateWriter>().As<IReportDataCacheStateWriter>().InstancePerDependency();
			// Every non-abstract type in exactly ReportSqlHandler's namespace is registered under
			// all its interfaces. A new handler there is picked up without a line here, but one in
			// a sub-namespace is not. If two of them implement the same interface, the one scanned
			// last wins.
			builder.RegisterAssemblyTypes(typeof(ReportSqlHandler).Assembly).Where(t => t.Namespace == typeof(ReportSqlHandler).Namespace && !t.IsAbstract)
				.AsImplementedInterfaces().InstancePerDependency();
			// Open generics: Autofac closes them for each element type requested.
			builder.RegisterGeneric(typeof(UserReportInfiniteScrollPageCache<>)).As(typeof(IUserReportInfiniteScrollPageCache<>)).InstancePerDependency();
			builder.RegisterGeneric(typeof(CsvFileWriter<>)).As(typeof(ICsvFileWriter<>)).InstancePerDependency();
			builder.RegisterGeneric(typeof(CsvHeaderMap<>)).As(typeof(ICsvHeaderMap<>)).InstancePerDependency();
			builder.RegisterType<CompromisedItemActionHistoryExtractor>().As<ICompromisedItemActionHistoryExtractor>().InstancePerDependency();

			builder.RegisterType<GenericProgressDialog>().As<IGenericProgressDialog>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<GenericProgressDialogController>().As<IGenericProgressDialogController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<FormCompromisedUserDetails>().As<ICompromisedUserDetailsView>().InstancePerDependency().ExternallyOwned();

			builder.RegisterType<ReportingPage>().Keyed<IContentPage>(PageContentType.Reporting).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<ReportingPageController>().As<IReportingPageController>().InstancePerDependency().ExternallyOwned();
			// One factory for the console; the views it makes are still new instances each time.
			builder.RegisterType<ReportViewFactory>().As<IReportViewFactory>().SingleInstance();

			// One view type serves two report types, and each resolve under either key gives a new
			// instance.
			builder.RegisterType<ResultChartView>().Keyed<IBaseReportView>(ConsoleReportType.PasswordChange).Keyed<IBaseReportView>(ConsoleReportType.ContinuousMonitoring)
				.InstancePerDependency().ExternallyOwned();
			builder.RegisterType<PolicyUsersView>().Keyed<IBaseReportView>(ConsoleReportType.PolicyUsers).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<CompromisedUsersView>().Keyed<IBaseReportView>(ConsoleReportType.CompromisedUsers).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<UsersSharingPasswordsReportView>().Keyed<IBaseReportView>(ConsoleReportType.UsersSharingPasswords).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<UsersWithPermanentPasswordsReportView>().Keyed<IBaseReportView>(ConsoleReportType.UsersWithPermanentPasswords).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<UsersWithoutPasswordReportView>().Keyed<IBaseReportView>(ConsoleReportType.UsersWithoutPassword).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<StaleUserAccountsReportView>().Keyed<IBaseReportView>(ConsoleReportType.StaleUserAccounts).InstancePerDependency().ExternallyOwned();

			builder.RegisterType<ResultChartViewController>().As<IResultChartViewController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<PolicyUsersViewController>().As<IPolicyUsersViewController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<CompromisedUsersViewController>().As<ICompromisedUsersViewController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<UsersSharingPasswordsReportPageController>().As<IUsersSharingPasswordsReportPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<UsersWithPermanentPasswordsReportPageController>().As<IUsersWithPermanentPasswordsReportPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<UsersWithoutPasswordReportPageController>().As<IUsersWithoutPasswordReportPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<StaleUserAccountsReportPageController>().As<IStaleUserAccountsReportPageController>().InstancePerDependency().ExternallyOwned();
		}

		#endregion // Register reporting

		#region Register setup wizard and initial scan

		/// <summary>
		/// The setup wizard with its frame pages, the wizard steps keyed for the page factory (the
		/// subscription and test steps are the menu pages; the monitoring steps' controllers are the
		/// Monitoring Policies ones), and the first password scan with its results form.
		/// </summary>
		private static void RegisterSetupWizard(ContainerBuilder builder)
		{
			// New on every resolve and disposed by their owner, like the other forms.
			builder.RegisterType<SetupWizardForm>().As<IFormSetupWizard>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<SetupWizardFormController>().As<ISetupWizardFormController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<OuterWizardPage>().As<IOuterWizardPage>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<InnerWizardPage>().As<IInnerWizardPage>().InstancePerDependency().ExternallyOwned();

			builder.RegisterType<NetworkSettingsPage>().Keyed<IContentPage>(PageContentType.NetworkSettings).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<NetworkSettingsPageController>().As<INetworkSettingsPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<OneClickNistOptionPage>().Keyed<IContentPage>(PageContentType.OneClickNist).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<OneClickNistOptionPageController>().As<IOneClickNistOptionPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<BusinessSpecificWordsPage>().Keyed<IContentPage>(PageContentType.SpecificBusinessWords).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<BusinessSpecificWordsPageController>().As<IBusinessSpecificWordsPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<AdminNotificationSettingsPage>().Keyed<IContentPage>(PageContentType.AdminNotificationSettings).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<AdminNotificationsSettingsPageController>().As<IAdminNotificationsSettingsPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<MonitoredEntitiesPage>().Keyed<IContentPage>(PageContentType.MonitoredEntities).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<MonitoredEntitiesPageController>().As<IMonitoredEntitiesPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<PasswordChangeSettingsPage>().Keyed<IContentPage>(PageContentType.PasswordChangeSettings).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<PasswordChangeSettingsPageController>().As<IPasswordChangeSettingsPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<PasswordMonitoringSettingsPage>().Keyed<IContentPage>(PageContentType.PasswordMonitoringSettings).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<CredentialMonitoringSettingsPage>().Keyed<IContentPage>(PageContentType.CredentialMonitoringSettings).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<PasswordPolicySettingsPage>().Keyed<IContentPage>(PageContentType.PasswordPolicySettings).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<PasswordPoliciesPageController>().As<IPasswordPoliciesPageController>().InstancePerDependency().ExternallyOwned();

			// Not ExternallyOwned: if the provider is disposable, Autofac keeps each instance
			// resolved from the root until the container itself is disposed.
			builder.RegisterType<InitialScanProvider>().As<IInitialScanProvider>().InstancePerDependency();
			builder.RegisterType<InitialScanForm>().As<IInitialScanFormView>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<InitialScanFormController>().As<IInitialScanFormController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<InitialScanResultsForm>().As<IInitialScanResultsFormView>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<InitialScanResultsFormController>().As<IInitialScanResultsFormController>().InstancePerDependency().ExternallyOwned();
		}

		#endregion // Register setup wizard and initial scan

		#region Register monitoring policies

		/// <summary>
		/// The Monitoring Policies page, its controller and the dialogs it opens: new policy, alert
		/// email customization, test email address, and the directory pickers (stand-ins over the
		/// directory, see README).
		/// </summary>
		private static void RegisterMonitoringPolicies(ContainerBuilder builder)
		{
			builder.RegisterType<MonitoringPoliciesPage>().Keyed<IContentPage>(PageContentType.MonitoringPolicies).InstancePerDependency().ExternallyOwned();
			builder.RegisterType<MonitoringPoliciesPageController>().As<IMonitoringPoliciesPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<CredentialMonitoringSettingsPageController>().As<ICredentialMonitoringSettingsPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<PasswordMonitoringSettingsPageController>().As<IPasswordMonitoringSettingsPageController>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<NewPolicyDialog>().As<INewPolicyDialogView>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<EnterEmailAddressDialog>().As<IEnterEmailAddressDialog>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<CustomizeEmailDialog>().As<ICustomizeEmailDialogView>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<CustomizeEmailDialogController>().As<ICustomizeEmailDialogController>().InstancePerDependency().ExternallyOwned();
			// The picker dialogs are registered by concrete type, so they are only resolvable as
			// those types.
			builder.RegisterType<GarsaviaStubs.ObjectPicker.DirectoryObjectPickerDialog>().AsSelf().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<DirectoryObjectPickerDialogWrapper>().As<IDirectoryObjectPickerDialog>().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<GarsaviaStubs.ObjectPicker.SelectAdContainerDialog>().AsSelf().InstancePerDependency().ExternallyOwned();
			builder.RegisterType<SelectAdContainerDialogWrapper>().As<ISelectAdContainerDialog>().InstancePerDependency().ExternallyOwned();
		}

		#endregion // Register monitoring policies
	}
}
