namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// Keeps count of the started tasks that have not yet ended.
	/// </summary>
	public interface ITaskTracker
	{
		/// <summary>
		/// Blocks until every started task has ended.
		/// </summary>
		void WaitForAll();
	}
}
