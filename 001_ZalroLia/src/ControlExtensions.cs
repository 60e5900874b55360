using System;
using System.Windows.Forms;

namespace ZalroLia
{
	/// <summary>
	/// Runs an action on a control's UI thread, from whichever thread calls.
	/// </summary>
	public static class ControlExtensions
	{
		/// <summary>
		/// Runs the action on the UI thread and waits for it.
		/// </summary>
		public static void DoInvoke(this Control control, Action action)
		{
			if (control.InvokeRequired)
			{
				control.Invoke(action);
			}
			else
			{
				action();
			}
		}

		/// <summary>
		/// Queues the action on the UI thread and returns at once.
		/// </summary>
		public static void DoInvokeAsync(this Control control, Action action)
		{
			DoBeginInvoke(control, action);
		}

		/// <summary>
		/// Queues the action on the UI thread; returns the pending call.
		/// </summary>
		public static IAsyncResult DoBeginInvoke(this Control control, Action action)
		{
			return control.BeginInvoke(action);
		}
	}
}
