namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// Product key status. Active, Abandoned, Inactive and InvalidApiKey come back from the API;
	/// Valid, AccountNotActive, KeyNotActive and KeyInvalid are what the console keeps.
	/// </summary>
	public enum ApiKeyStatus
	{
		Valid,
		AccountNotActive,
		KeyNotActive,
		KeyInvalid,
		Active,
		Abandoned,
		Inactive,
		InvalidApiKey
	}
}
