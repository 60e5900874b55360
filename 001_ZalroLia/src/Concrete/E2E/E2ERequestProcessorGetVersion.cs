using System.Reflection;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.E2E;
using GarsaviaSharedCode.Models.E2E;

namespace ZalroLia.Concrete.E2E
{
	/// <summary>
	/// Answers the GetVersion test command with the console's file version.
	/// </summary>
	public class E2ERequestProcessorGetVersion : IE2ERequestProcessor
	{
		public E2EResponse ProcessRequest(IManualResetEvent cancelEvent, E2ERequest request)
		{
			// The console's own assembly, also when another program hosts it.
			return new E2EResponse { Data = GarsaviaSharedCode.Utilities.GetAssemblyFileVersion(Assembly.GetExecutingAssembly()) };
		}
	}
}
