namespace WelroFen.Abstract
{
	/// <summary>
	/// Marks the options class of a verb; the parser takes the verbs from these types.
	/// </summary>
	public interface ICommandOptions
	{
	}
}
