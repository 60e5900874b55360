namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// Features a plan can switch on.
	/// </summary>
	public enum AdFeatureTypes
	{
		CompromisedCredentials,
		CredentialMonitoring
	}
}
