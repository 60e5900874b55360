using System.Collections.Generic;

namespace GarsaviaSharedCode.Abstract.DataStorage
{
	/// <summary>
	/// Checks the stored configuration and reports the problems found.
	/// </summary>
	public interface IConfigurationValidator
	{
		IEnumerable<string> Validate();
	}
}
