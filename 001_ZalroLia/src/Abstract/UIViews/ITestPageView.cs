/*
 * Test page contract with credential boxes and a test button; results are cleared, then added line
 * by line with an image index.
 */
namespace ZalroLia.Abstract.UIViews
{
	public interface ITestPageView : IBaseDockablePageContent
	{
		IControl TextBoxUsername { get; }
		IControl TextBoxPassword { get; }
		IControl ButtonTest { get; }
		IControl LabelTestResult { get; }
		IControl PictureBoxGood { get; }
		IControl PictureBoxWarn { get; }
		IControl PictureBoxBad { get; }

		void ClearResults();
		void AddResultLine(string message, int imageIndex);
	}
}
