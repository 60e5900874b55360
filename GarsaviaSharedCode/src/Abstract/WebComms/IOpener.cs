namespace GarsaviaSharedCode.Abstract.WebComms
{
	/// <summary>
	/// Opens the web page that belongs to a value (for example a help topic).
	/// </summary>
	public interface IOpener<T>
	{
		void Open(T item);
	}
}
