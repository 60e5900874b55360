using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.PolicyEnforcement;

namespace GarsaviaSharedCode.Abstract.ActiveDirectory
{
	/// <summary>
	/// Checks a user's password against the policy that applies to the user.
	/// </summary>
	public interface IActiveDirectoryPasswordChecker
	{
		CheckPasswordOperationResult CheckPasswordOperation(CheckPasswordOperationContext context);
	}
}
