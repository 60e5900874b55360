using System.Runtime.InteropServices;

namespace GarsaviaSharedCode
{
	/// <summary>
	/// Names the .NET runtime the program runs on.
	/// </summary>
	public static class IdentifyDotNetFramework
	{
		/// <summary>
		/// For example ".NET Framework 4.8.4250.0", or "Mono 6.12.0.200 (…)" under Mono.
		/// </summary>
		public static string Execute() => RuntimeInformation.FrameworkDescription;
	}
}
