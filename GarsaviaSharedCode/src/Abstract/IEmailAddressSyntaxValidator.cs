namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Checks the syntax of an e-mail address.
	/// </summary>
	public interface IEmailAddressSyntaxValidator
	{
		bool Validate(string emailAddress);
	}
}
