namespace GarsaviaSharedCode.Abstract.ActiveDirectory
{
	/// <summary>
	/// Manages the directory sessions of the service.
	/// </summary>
	public interface IAdDataAccessSessionManager
	{
		/// <summary>
		/// Tells running session cleanups to stop.
		/// </summary>
		void NotifyCancelSessionCleanupOperations();
	}
}
