using System.ComponentModel;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// The framework's BackgroundWorker; started on the UI thread, it raises RunWorkerCompleted there.
	/// </summary>
	public class BackgroundWorkerWrapper : BackgroundWorker, IBackgroundWorker
	{
	}
}
