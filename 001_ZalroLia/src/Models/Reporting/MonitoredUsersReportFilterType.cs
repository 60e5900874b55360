/*
 * Four report variants; the SQL handler maps each to an inclusion column.
 */
namespace ZalroLia.Models.Reporting
{
    public enum MonitoredUsersReportFilterType
    {
        AllMonitoredUsers,
        UsersWithoutCachedCredentials,
        UsersWithCompromisedPasswords,
        UsersWithCompromisedCredentials,
    }
}
