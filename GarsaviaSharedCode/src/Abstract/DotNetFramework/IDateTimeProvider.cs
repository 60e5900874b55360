using System;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// The current date and time.
	/// </summary>
	public interface IDateTimeProvider
	{
		DateTime Now { get; }
		DateTime UtcNow { get; }
		DateTime Today { get; }
	}
}
