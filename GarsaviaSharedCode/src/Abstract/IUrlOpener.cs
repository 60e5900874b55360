namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Opens a web address in the default browser.
	/// </summary>
	public interface IUrlOpener
	{
		void OpenUrl(string url);
	}
}
