namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// An error a server reported about its health.
	/// </summary>
	public class HealthErrorData
	{
		public string Message { get; set; }

		/// <summary>
		/// Fixed id of the kind of problem.
		/// </summary>
		public string ProblemCode { get; set; }

		/// <summary>
		/// True when the administrator can fix the problem.
		/// </summary>
		public bool Resolvable { get; set; }
	}
}
