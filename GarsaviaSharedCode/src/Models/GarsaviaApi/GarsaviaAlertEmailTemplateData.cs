namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// The alert email's HTML with its placeholders, and the default logo with the sizes for it and
	/// for a custom one.
	/// </summary>
	public class GarsaviaAlertEmailTemplateData
	{
		public string HtmlTemplate { get; set; }
		public string DefaultLogo { get; set; }
		public int DefaultLogoWidth { get; set; }
		public int DefaultLogoHeight { get; set; }
		public int DefaultLogoPadding { get; set; }
		public int CustomLogoWidth { get; set; }
		public int CustomLogoHeight { get; set; }
		public int CustomLogoPadding { get; set; }
	}
}
