namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings
{
	/// <summary>
	/// Words of the business that passwords may not be built on.
	/// </summary>
	public class CustomPasswordDictionarySettings
	{
		public bool Enabled { get; set; }

		public string[] DictionaryEntries { get; set; } = new string[0];
	}
}
