namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// One health problem as the service reported it.
	/// </summary>
	public class ServiceHealthError
	{
		public string Message { get; set; }

		/// <summary>
		/// Fixed id of the kind of problem, where the console treats it specially.
		/// </summary>
		public string ProblemCode { get; set; }

		/// <summary>
		/// True if the problem clears itself once its cause is fixed; false if the user dismisses it.
		/// </summary>
		public bool Resolvable { get; set; }
	}
}
