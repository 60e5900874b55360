using System;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Takes errors that nothing else caught.
	/// </summary>
	public interface IUnexpectedErrorHandler
	{
		/// <summary>
		/// Records the error and where it came from.
		/// </summary>
		void Handle(string source, Exception ex);
	}
}
