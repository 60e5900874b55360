/*
 * Validates wizard page content against the composite settings object and returns a
 * PageValidationResult.
 */
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Abstract
{
    public interface IPageContentValidator
    {
        PageValidationResult Validate(GarsaviaForAdCompositeSettings settings);
    }
}
