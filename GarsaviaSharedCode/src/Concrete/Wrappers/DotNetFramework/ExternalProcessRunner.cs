using System.Diagnostics;
using GarsaviaSharedCode.Abstract;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// Runs another program through System.Diagnostics.Process.
	/// </summary>
	public class ExternalProcessRunner : IExternalProcessRunner
	{
		/// <summary>
		/// Runs the program without a window, waits for it to end and returns its exit code and
		/// standard output.
		/// </summary>
		public int Run(string fileName, string arguments, out string output)
		{
			ProcessStartInfo startInfo = new ProcessStartInfo(fileName, arguments)
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				CreateNoWindow = true
			};

			using (Process process = Process.Start(startInfo))
			{
				// Read before waiting, so a full output pipe cannot stall the program.
				output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return process.ExitCode;
			}
		}
	}
}
