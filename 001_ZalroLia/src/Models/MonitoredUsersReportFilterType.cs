/*
 * Lists the filter choices for the monitored-users report, with default ordinals 0 through 3.
 */
namespace ZalroLia.Models
{
    public enum MonitoredUsersReportFilterType
    {
        AllMonitoredUsers,
        UsersWithoutCachedCredentials,
        UsersWithCompromisedPasswords,
        UsersWithCompromisedCredentials
    }
}
