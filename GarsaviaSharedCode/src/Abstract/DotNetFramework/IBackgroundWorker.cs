using System.ComponentModel;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// A background worker.
	/// </summary>
	public interface IBackgroundWorker
	{
		bool IsBusy { get; }

		/// <summary>
		/// Uses the System.ComponentModel delegate types, so BackgroundWorker handlers fit
		/// unchanged.
		/// </summary>
		event DoWorkEventHandler DoWork;

		event RunWorkerCompletedEventHandler RunWorkerCompleted;

		void RunWorkerAsync(object argument);
	}
}
