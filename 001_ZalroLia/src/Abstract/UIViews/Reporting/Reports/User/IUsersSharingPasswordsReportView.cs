/*
 * Users-sharing-passwords report: a filter drop-down, a list filled from a list of user lists, and
 * begin and end calls that bracket list updates.
 */
using ZalroLia.Abstract.UIViews.Reporting.Reports.User.Base;
using GarsaviaSharedCode.Models.EntitySearch;
using System.Collections.Generic;

namespace ZalroLia.Abstract.UIViews.Reporting.Reports.User
{
	public interface IUsersSharingPasswordsReportView : IBaseUserReportCacheView
	{
		IControl FilterDrowDown { get; }

		void BeginListUpdate();
		void EndListUpdate();
		void PopulateListView(IReadOnlyList<IReadOnlyList<ActiveDirectoryUser>> data);
	}
}
