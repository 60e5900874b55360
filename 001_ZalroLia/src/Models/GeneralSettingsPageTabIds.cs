/*
 * Numeric identifiers for the tabs of the general settings page.
 */
namespace ZalroLia.Models
{
    public static class GeneralSettingsPageTabIds
    {
        public static int AdminNotifications = 1;
        public static int ClientSettings = 2;
    }
}
