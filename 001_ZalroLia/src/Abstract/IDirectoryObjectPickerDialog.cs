/*
 * Abstracts a directory object picker dialog. Callers set the allowed and default object types and
 * locations, show it over an owner window, then read SelectedObjects.
 */
using System;
using System.Windows.Forms;
using GarsaviaStubs.ObjectPicker;

namespace ZalroLia.Abstract
{
	public interface IDirectoryObjectPickerDialog : IDisposable
	{
        ObjectTypes AllowedObjectTypes { get; set; }
        ObjectTypes DefaultObjectTypes { get; set; }
        Locations AllowedLocations { get; set; }
        Locations DefaultLocations { get; set; }
        bool MultiSelect { get; set; }
        bool ShowAdvancedView { get; set; }
        DirectoryObject[] SelectedObjects { get; }
     

        DialogResult ShowDialog(IWin32Window owner);
    }

}
