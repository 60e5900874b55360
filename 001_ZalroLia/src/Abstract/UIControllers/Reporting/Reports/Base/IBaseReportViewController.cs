using System;

namespace ZalroLia.Abstract.UIControllers.Reporting.Reports.Base
{
	/// <summary>
	/// The controller of one report view.
	/// </summary>
	public interface IBaseReportViewController : IDisposable
	{
	}
}
