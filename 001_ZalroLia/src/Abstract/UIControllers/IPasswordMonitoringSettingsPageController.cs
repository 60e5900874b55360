namespace ZalroLia.Abstract.UIControllers
{
    /// <summary>
    /// Monitoring settings page for the password monitoring of the default policy.
    /// </summary>
    public interface IPasswordMonitoringSettingsPageController : IMonitoringSettingsPageController
    {
    }
}
