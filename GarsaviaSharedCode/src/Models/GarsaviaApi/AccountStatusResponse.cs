namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// The API's answer about a product key: its status and the subscription plan behind it.
	/// </summary>
	public class AccountStatusResponse
	{
		public ApiKeyStatus KeyStatus { get; set; }
		public SubscriptionPlan Plan { get; set; }
	}
}
