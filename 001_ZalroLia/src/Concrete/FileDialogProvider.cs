/*
 * Shows a modal file dialog of type T, which is created and disposed within each call, and returns
 * the chosen path, or null unless the user confirms with OK.
 */
using System.IO;
using System.Windows.Forms;
using ZalroLia.Abstract;

namespace ZalroLia.Concrete
{
  public class FileDialogProvider<T> : IFileDialogProvider where T : FileDialog, new()
  {
    public string Show(string initialDirectory, string fileName, string defaultExt, string fileFilter, string title)
    {
      // A blank fileName leaves no file preselected. Otherwise it is joined to initialDirectory,
      // so "C:\out" and "r.csv" give "C:\out\r.csv".
      var selectedReportPath = !string.IsNullOrWhiteSpace(fileName) ? Path.Combine(initialDirectory, fileName) : string.Empty;

      string result = null;
      using (var dialog = new T() { Title = title, InitialDirectory = initialDirectory, FileName = selectedReportPath, AddExtension = true, DefaultExt = defaultExt ?? string.Empty, Filter = fileFilter })
      {
        var dialogResult = dialog.ShowDialog();
        if (dialogResult == DialogResult.OK)
        {
          result = dialog.FileName;
        }
      }
      return result;
    }
  }
}
