namespace ZalroLia.Abstract.UIViews
{
	/// <summary>
	/// A page view that sits docked in a host panel: a page view and a content page in one.
	/// </summary>
	public interface IBaseDockablePageContent : IBasePageView, IContentPage
	{
	}
}
