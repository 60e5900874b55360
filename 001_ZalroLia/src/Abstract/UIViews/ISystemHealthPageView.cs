/*
 * Health page contract that adds or clears server widgets and toggles auto-refresh.
 */
namespace ZalroLia.Abstract.UIViews
{
	public interface ISystemHealthPageView : IBaseDockablePageContent
	{
		IControl LabelNoHealthInfo { get; }
		bool AutoRefreshTimerEnabled { get; set; }
		IServerHealthWidgetView AddServer();
		void ClearServers();
	}
}
