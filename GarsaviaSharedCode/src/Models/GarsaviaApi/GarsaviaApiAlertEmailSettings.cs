namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// Branding of the alert email for one policy. Logo is base64 image data.
	/// </summary>
	public class GarsaviaApiAlertEmailSettings
	{
		public string CompanyName { get; set; }
		public string IntroText { get; set; }
		public string FooterText { get; set; }
		public string Logo { get; set; }
	}
}
