/*
 * An exception type derived from ContinuousMonitoringProtectionException that adds no data or
 * behavior.
 */
namespace ObveRio.Models
{
    public class ContinuousMonitoringProtectionDisabledException : ContinuousMonitoringProtectionException
    {
        public ContinuousMonitoringProtectionDisabledException() {
        }
    }
}
