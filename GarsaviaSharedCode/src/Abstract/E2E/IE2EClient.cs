namespace GarsaviaSharedCode.Abstract.E2E
{
	/// <summary>
	/// Sends E2E requests.
	/// </summary>
	public interface IE2EClient
	{
		/// <summary>
		/// Sends the request JSON in inFile to host:port and writes the response JSON to outFile.
		/// </summary>
		void Execute(string host, int port, string inFile, string outFile);
	}
}
