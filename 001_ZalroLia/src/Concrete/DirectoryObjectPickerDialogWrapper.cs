/*
 * Adapts a DirectoryObjectPickerDialog to the IDirectoryObjectPickerDialog interface by passing
 * each property, Dispose and ShowDialog straight to the instance given to the constructor. The
 * wrapper keeps no state of its own. Settings made through it land on the inner dialog, and
 * SelectedObjects reads whatever that dialog holds after ShowDialog returns.
 */
using System.Windows.Forms;
using ZalroLia.Abstract;
using GarsaviaStubs.ObjectPicker;

namespace ZalroLia.Concrete
{
  public class DirectoryObjectPickerDialogWrapper : IDirectoryObjectPickerDialog
  {
    private readonly DirectoryObjectPickerDialog innerDialog;

    public DirectoryObjectPickerDialogWrapper(DirectoryObjectPickerDialog innerDialog)
    {
      this.innerDialog = innerDialog;
    }

    public ObjectTypes AllowedObjectTypes { get { return innerDialog.AllowedObjectTypes; } set { innerDialog.AllowedObjectTypes = value; } }
    public ObjectTypes DefaultObjectTypes { get { return innerDialog.DefaultObjectTypes; } set { innerDialog.DefaultObjectTypes = value; } }
    public Locations AllowedLocations { get { return innerDialog.AllowedLocations; } set { innerDialog.AllowedLocations = value; } }
    public Locations DefaultLocations { get { return innerDialog.DefaultLocations; } set { innerDialog.DefaultLocations = value; } }
    public bool MultiSelect { get { return innerDialog.MultiSelect; } set { innerDialog.MultiSelect = value; } }
    public bool ShowAdvancedView { get { return innerDialog.ShowAdvancedView; } set { innerDialog.ShowAdvancedView = value; } }
    public DirectoryObject[] SelectedObjects { get { return innerDialog.SelectedObjects; } }

    /// <summary>
    /// Disposing the wrapper also disposes the inner dialog, so the caller that supplied it cannot
    /// reuse it afterwards.
    /// </summary>
    public void Dispose()
    {
      innerDialog.Dispose();
    }

    public DialogResult ShowDialog(IWin32Window owner)
    {
      return innerDialog.ShowDialog(owner);
    }    
  }
}
