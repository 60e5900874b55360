using GarsaviaSharedCode.Models.GarsaviaApi;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Asks the API about a product key before it is stored.
	/// </summary>
	public interface IApiKeyValidator
	{
		/// <summary>
		/// The API's answer about the key; only KeyStatus Active means the key is good.
		/// </summary>
		AccountStatusResponse ValidateAndReturnResult(string key);
	}
}
