/*
 * Abstracts an asynchronous initial scan. It takes a cancellation token, a progress callback with
 * two integers and a string, and a callback that receives the results.
 */
using System;
using System.Threading;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using ZalroLia.Models;

namespace ZalroLia.Abstract
{
	public interface IInitialScanProvider
	{
        ITask ExecuteScanAsync(CancellationToken cancelToken, Action<int, int, string> progressAction, Action<InitialScanResults> completedAction);
    }
}
