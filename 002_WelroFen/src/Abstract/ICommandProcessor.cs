namespace WelroFen.Abstract
{
	/// <summary>
	/// Executes the specific command given options.
	/// </summary>
	public interface ICommandProcessor
	{
		/// <summary>
		/// Execute the command matching the type of the provided options.
		/// </summary>
		int ExecuteCommand(object options);
	}
}
