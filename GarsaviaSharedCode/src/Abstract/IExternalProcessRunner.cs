namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Runs another program.
	/// </summary>
	public interface IExternalProcessRunner
	{
		/// <summary>
		/// Runs the program, waits for it to end and returns its exit code and standard output.
		/// </summary>
		int Run(string fileName, string arguments, out string output);
	}
}
