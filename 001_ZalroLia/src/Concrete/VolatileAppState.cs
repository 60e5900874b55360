using System;
using ZalroLia.Abstract;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ZalroLia.Concrete
{
	/// <summary>
	/// The product key's status for this console session. It is checked once, on first use, and
	/// again after the key changes. With no key stored the status is KeyInvalid. The API answers in
	/// the account family (Active, Inactive, Abandoned, InvalidApiKey); the pages read the key family
	/// (Valid, KeyNotActive, AccountNotActive, KeyInvalid), so the answer is translated.
	/// </summary>
	public class VolatileAppState : IVolatileAppState
	{
		private readonly ICompositeSettingsProvider settingsProvider;
		private readonly IApiKeyValidator apiKeyValidator;
		private readonly object syncObj = new object();
		private ApiKeyStatus? keyStatus;

		public VolatileAppState(ICompositeSettingsProvider settingsProvider, IApiKeyValidator apiKeyValidator, IGarsaviaLicenseManager licenseManager)
		{
			this.settingsProvider = settingsProvider;
			this.apiKeyValidator = apiKeyValidator;
			licenseManager.ProductKeyChanged += (s, e) => { lock (syncObj) { keyStatus = null; } };
		}

		public ApiKeyStatus KeyStatus
		{
			get
			{
				lock (syncObj)
				{
					if (!keyStatus.HasValue)
					{
						var apiKey = settingsProvider.Load()?.SharedSettings?.ApiKey;
						keyStatus = string.IsNullOrWhiteSpace(apiKey) ? ApiKeyStatus.KeyInvalid : ToKeyFamily(apiKeyValidator.ValidateAndReturnResult(apiKey).KeyStatus);
					}
					return keyStatus.Value;
				}
			}
		}

		private static ApiKeyStatus ToKeyFamily(ApiKeyStatus status)
		{
			switch (status)
			{
				case ApiKeyStatus.Active: return ApiKeyStatus.Valid;
				case ApiKeyStatus.Inactive: return ApiKeyStatus.KeyNotActive;
				case ApiKeyStatus.Abandoned: return ApiKeyStatus.AccountNotActive;
				case ApiKeyStatus.InvalidApiKey: return ApiKeyStatus.KeyInvalid;
				default: return status;
			}
		}
	}
}
