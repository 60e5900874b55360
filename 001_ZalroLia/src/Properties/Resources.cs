using System.Drawing;

namespace ZalroLia.Properties
{
	/// <summary>
	/// Images the pages use. The help icon is a blank 16x16 bitmap made in code.
	/// </summary>
	public static class Resources
	{
		private static Bitmap helpIcon;

		/// <summary>
		/// The "?" help icon beside settings.
		/// </summary>
		public static Bitmap _100_1004932_png_question_mark_question_mark_vector_icon_transparent
		{
			get { return helpIcon ?? (helpIcon = new Bitmap(16, 16)); }
		}
	}
}
