using System.Windows.Forms;
using ZalroLia.Abstract;
using GarsaviaStubs.ObjectPicker;

namespace ZalroLia.Concrete
{
	/// <summary>
	/// Pass-through over the container selection dialog, so callers depend on ISelectAdContainerDialog.
	/// Disposing the wrapper disposes the dialog.
	/// </summary>
	public class SelectAdContainerDialogWrapper : ISelectAdContainerDialog
	{
		private readonly SelectAdContainerDialog innerDialog;

		public SelectAdContainerDialogWrapper(SelectAdContainerDialog innerDialog)
		{
			this.innerDialog = innerDialog;
		}

		public string SelectedContainerPath => innerDialog.SelectedContainerPath;

		public string Title { get => innerDialog.Title; set => innerDialog.Title = value; }

		public DialogResult ShowDialog() => innerDialog.ShowDialog();

		public void Dispose() => innerDialog.Dispose();
	}
}
