using Autofac;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Database.Connection;
using GarsaviaSharedCode.Abstract.PolicyEnforcement;
using GarsaviaSharedCode.Concrete.DataStorage.Local.Database.Connection;
using GarsaviaSharedCode.Concrete.PolicyEnforcement;

namespace GarsaviaSharedCode
{
	public partial class SharedCodeContainerModule : Module
	{
		#region Register reporting

		/// <summary>
		/// The local database connection (taken as Func&lt;string, bool, IDbConnectionContext&gt;: file, read-only)
		/// and the remediation of accounts.
		/// </summary>
		private static void RegisterReporting(ContainerBuilder builder)
		{
			builder.RegisterType<SqliteDbConnectionContext>().As<IDbConnectionContext>().InstancePerDependency();
			builder.RegisterType<RemediationProvider>().As<IRemediationProvider>().InstancePerDependency();
		}

		#endregion // Register reporting
	}
}
