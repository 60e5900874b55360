namespace GarsaviaSharedCode.Models.E2E
{
	/// <summary>
	/// The answer to an E2ERequest: Data on success, else Error.
	/// </summary>
	public class E2EResponse
	{
		public object Data { get; set; }
		public string Error { get; set; }
	}
}
