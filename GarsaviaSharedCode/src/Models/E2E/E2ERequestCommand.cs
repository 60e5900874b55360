namespace GarsaviaSharedCode.Models.E2E
{
	/// <summary>
	/// E2E commands. Values from GetServiceVersion on go to the service, the ones before to the console.
	/// </summary>
	public enum E2ERequestCommand
	{
		GetVersion = 1,
		GetServiceVersion = 2,
		RemoveCachedCredentials = 3,
		ResetUserLastCPPCheckTime = 4
	}
}
