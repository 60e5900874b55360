using System.Reflection;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Reads the file version of an assembly.
	/// </summary>
	public interface IAssemblyFileVersionExtractor
	{
		string ExtractVersion(Assembly assembly);
	}
}
