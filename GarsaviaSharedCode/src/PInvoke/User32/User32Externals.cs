using System;
using System.Runtime.InteropServices;

namespace GarsaviaSharedCode.PInvoke.User32
{
	/// <summary>
	/// Functions of the Windows user32 library.
	/// </summary>
	public static class User32Externals
	{
		/// <summary>
		/// Hides the text caret of the window.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool HideCaret(IntPtr hWnd);
	}
}
