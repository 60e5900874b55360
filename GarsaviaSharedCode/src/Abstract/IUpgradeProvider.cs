namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Finds and downloads a newer version of the product.
	/// </summary>
	public interface IUpgradeProvider
	{
		bool IsUpdateAvailable();

		/// <summary>
		/// True when the update was downloaded.
		/// </summary>
		bool DownloadUpdate();
	}
}
