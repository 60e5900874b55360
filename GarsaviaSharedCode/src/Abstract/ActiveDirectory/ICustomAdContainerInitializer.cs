using System;
using System.Threading;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Abstract.ActiveDirectory
{
	/// <summary>
	/// Makes sure the product's containers exist in Active Directory.
	/// </summary>
	public interface ICustomAdContainerInitializer
	{
		/// <summary>
		/// Creates the containers on a task, trying again up to maxAttempts times, then calls onInitialized.
		/// </summary>
		ITask EnsureInitializedAsync(CancellationToken cancelToken, int maxAttempts, Action onInitialized);
	}
}
