namespace GarsaviaSharedCode.InternalLibraries.Diffing
{
	/// <summary>
	/// Compares two objects as JSON.
	/// </summary>
	public interface IJsonDiffer
	{
		/// <summary>
		/// The differences between the two objects, for the audit log.
		/// </summary>
		object Diff(object previous, object current);
	}
}
