using Autofac;
using ZalroLia.Abstract.UIViews.Reporting;
using ZalroLia.Abstract.UIViews.Reporting.Reports.Base;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Concrete
{
	/// <summary>
	/// Resolves the report view registered under the report type (each a new view with a new controller)
	/// from the console's scope.
	/// </summary>
	public class ReportViewFactory : IReportViewFactory
	{
		private readonly ILifetimeScope context;

		public ReportViewFactory(ILifetimeScope context)
		{
			this.context = context;
		}

		public IBaseReportView Create(ConsoleReportType reportType) => context.ResolveKeyed<IBaseReportView>(reportType);
	}
}
