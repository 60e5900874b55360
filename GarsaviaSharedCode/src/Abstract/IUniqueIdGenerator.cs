namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Makes new unique ids.
	/// </summary>
	public interface IUniqueIdGenerator
	{
		string NewId();
	}
}
