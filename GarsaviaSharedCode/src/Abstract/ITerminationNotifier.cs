using System;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Tells the parts of the application that it is closing.
	/// </summary>
	public interface ITerminationNotifier
	{
		event EventHandler AppTerminating;

		/// <summary>
		/// Raises AppTerminating with the given sender.
		/// </summary>
		void NotifyTerminating(object sender);
	}
}
