/*
 * Validates one monitoring policy and also receives the full composite settings, so the policy can
 * be checked against the whole settings object.
 */
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Abstract
{
    public interface IPagePolicyContentValidator
    {
        PageValidationResult Validate(GarsaviaForAdSharedSettingsV5.MonitoringPolicy policy, GarsaviaForAdCompositeSettings settings);
    }
}
