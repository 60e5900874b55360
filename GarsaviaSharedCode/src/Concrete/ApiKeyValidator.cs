using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Validates a product key by asking the API for its account status.
	/// </summary>
	public class ApiKeyValidator : IApiKeyValidator
	{
		private readonly IGarsaviaApiClient apiClient;

		public ApiKeyValidator(IGarsaviaApiClient apiClient)
		{
			this.apiClient = apiClient;
		}

		public AccountStatusResponse ValidateAndReturnResult(string key)
		{
			return apiClient.GetAccountStatus(key?.Trim());
		}
	}
}
