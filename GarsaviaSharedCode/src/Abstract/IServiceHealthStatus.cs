using GarsaviaSharedCode.Models.GarsaviaApi;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// The last known connectivity of the service.
	/// </summary>
	public interface IServiceHealthStatus
	{
		bool AreApisReachable { get; }

		bool IsActiveDirectoryAvailable { get; }

		ApiKeyStatus KeyStatus { get; }
	}
}
