/*
 * Contract whose implementation gathers host details and sends them as telemetry.
 */
namespace ObveRio.Abstract
{
    public interface ITelemetryReporter
    {
        void Report();
    }
}
