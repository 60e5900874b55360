namespace GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Management
{
	/// <summary>
	/// Checks that the servers of the domain run compatible versions and reports it if not.
	/// </summary>
	public interface IDomainMixedGarsaviaForAdVersionsValidator
	{
		void Validate();
	}
}
