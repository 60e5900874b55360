using System.Reflection;
using GarsaviaSharedCode.Abstract;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Reads the file version of an assembly through Utilities.
	/// </summary>
	public class AssemblyFileVersionExtractor : IAssemblyFileVersionExtractor
	{
		public string ExtractVersion(Assembly assembly) => Utilities.GetAssemblyFileVersion(assembly);
	}
}
