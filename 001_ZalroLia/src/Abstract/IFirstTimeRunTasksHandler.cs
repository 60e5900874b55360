/*
 * Abstracts first-run work: ExecuteIfNecessary returns a bool, and TriggerTelemetryReport returns
 * nothing.
 */
namespace ZalroLia.Abstract
{
	public interface IFirstTimeRunTasksHandler
    {
        bool ExecuteIfNecessary();
        void TriggerTelemetryReport();
    }
}
