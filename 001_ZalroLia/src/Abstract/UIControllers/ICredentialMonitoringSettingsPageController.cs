namespace ZalroLia.Abstract.UIControllers
{
    /// <summary>
    /// Monitoring settings page for the credential monitoring of the default policy.
    /// </summary>
    public interface ICredentialMonitoringSettingsPageController : IMonitoringSettingsPageController
    {
    }
}
