/*
 * Wizard form contract: a page host panel, Back and Next buttons, and Close.
 */
namespace ZalroLia.Abstract.UIViews
{
	public interface ISetupWizardFormView : IBasePageView
	{
		IControl PanelPageHost { get; }
		IControl ButtonBack { get; }
		IControl ButtonNext { get; }
		void Close();
	}
}
