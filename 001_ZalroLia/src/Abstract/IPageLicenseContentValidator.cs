/*
 * Validates a license key string and returns a license-specific validation result.
 */
using ZalroLia.Models;

namespace ZalroLia.Abstract
{
    public interface IPageLicenseContentValidator
    {
        LicensePageValidationResult Validate(string keyToValidate);
    }
}
