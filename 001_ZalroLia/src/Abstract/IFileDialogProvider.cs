/*
 * Abstracts a file dialog: Show takes its initial settings and returns the result as a string.
 */
namespace ZalroLia.Abstract
{
	public interface IFileDialogProvider
    {
        string Show(string initialDirectory, string fileName, string defaultExt, string fileFilter, string title);
    }
}
