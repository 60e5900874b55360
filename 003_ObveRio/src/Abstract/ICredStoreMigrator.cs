/*
 * Declares one void Migrate operation taking a cancellation token.
 */
namespace ObveRio.Abstract
{
	using System.Threading;

	public interface ICredStoreMigrator
	{
		void Migrate(CancellationToken cancelToken);
	}
}
