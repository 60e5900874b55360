using System;
using System.Net.Mail;
using GarsaviaSharedCode.Abstract;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Accepts a bare address such as "jdoe@example.com": one @, a local part, and a domain with a dot in it.
	/// Display-name forms ("John &lt;jdoe@example.com&gt;") and lists are refused.
	/// </summary>
	public class EmailAddressSyntaxValidator : IEmailAddressSyntaxValidator
	{
		public bool Validate(string emailAddress)
		{
			if (string.IsNullOrWhiteSpace(emailAddress) || emailAddress.Trim() != emailAddress)
			{
				return false;
			}

			try
			{
				var address = new MailAddress(emailAddress);
				string host = address.Host;
				return address.Address == emailAddress && host.Contains(".") && !host.StartsWith(".") && !host.EndsWith(".");
			}
			catch (FormatException)
			{
				return false;
			}
		}
	}
}
