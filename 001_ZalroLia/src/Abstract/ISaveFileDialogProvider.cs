namespace ZalroLia.Abstract
{
	/// <summary>
	/// Asks the user where to save a file.
	/// </summary>
	public interface ISaveFileDialogProvider : IFileDialogProvider
	{
	}
}
