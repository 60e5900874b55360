using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Checks that the API hosts can be reached and reports the ones that cannot.
	/// </summary>
	public interface IExternalNetworkAccessChecker
	{
		/// <param name="urls">The URLs to check; null for the configured API endpoint (the default when none is set).</param>
		ExternalNetworkConnectionStatus Check(string[] urls = null);

		/// <summary>
		/// Clears the reported problems of the URLs.
		/// </summary>
		void Clear(string[] urls);
	}
}
