using System;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Values that the testing mode flags can change.
	/// </summary>
	public interface ITestingModeAdjustedValueProvider
	{
		TimeSpan GetHealthCheckInterval();

		string GetFullUrlForWebConsole();
	}
}
