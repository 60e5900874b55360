using System;
using GarsaviaSharedCode.Abstract;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// One per program: whoever closes the program tells the others through it.
	/// </summary>
	public class TerminationNotifier : ITerminationNotifier
	{
		public event EventHandler AppTerminating;

		public void NotifyTerminating(object sender)
		{
			AppTerminating?.Invoke(sender, EventArgs.Empty);
		}
	}
}
