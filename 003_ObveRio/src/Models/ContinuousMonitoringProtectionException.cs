namespace ObveRio.Models
{
    using System;

    /// <summary>
    /// Base type for continuous monitoring protection failures.
    /// </summary>
    public class ContinuousMonitoringProtectionException : Exception
    {
    }
}
