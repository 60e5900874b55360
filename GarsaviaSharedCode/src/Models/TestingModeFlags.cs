using System;

namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// Test behaviours switched on by the TestingMode machine setting.
	/// </summary>
	[Flags]
	public enum TestingModeFlags
	{
		None = 0,
		FatalStartupError = 1,
		UseFastDaemonSchedule = 2
	}
}
