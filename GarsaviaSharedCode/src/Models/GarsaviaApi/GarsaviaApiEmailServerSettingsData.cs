namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// A customer's own SMTP server for alert email.
	/// </summary>
	public class GarsaviaApiEmailServerSettingsData
	{
		public string SmtpHost { get; set; }
		public int SmtpPort { get; set; }
		public string SenderEmailAddress { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
		public bool Secure { get; set; }
	}
}
