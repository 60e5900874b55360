using System.Windows.Forms;
using ZalroLia.Abstract;

namespace ZalroLia.Concrete
{
	/// <summary>
	/// The save dialog, through the file dialog provider.
	/// </summary>
	public class SaveFileDialogProvider : FileDialogProvider<SaveFileDialog>, ISaveFileDialogProvider
	{
	}
}
