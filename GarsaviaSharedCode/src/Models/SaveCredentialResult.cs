namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// Result of saving a cached credential.
	/// </summary>
	public enum SaveCredentialResult
	{
		OK,
		Failed,
	}
}
