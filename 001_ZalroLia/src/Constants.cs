namespace ZalroLia
{
	/// <summary>
	/// Fixed texts of the console.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// The title of the console's message boxes.
		/// </summary>
		public const string CurrentAppTitle = "Garsavia for Active Directory";
	}
}
