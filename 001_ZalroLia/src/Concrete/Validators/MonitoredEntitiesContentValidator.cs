/*
 * Checks that the shared settings pick at least one user to monitor, and otherwise returns one
 * invalid error for the "Users" field.
 */
using System.Collections.Generic;
using System.Linq;
using ZalroLia.Abstract;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Concrete.Validators
{
    public class MonitoredEntitiesContentValidator : IPageContentValidator
    {
        public PageValidationResult Validate(GarsaviaForAdCompositeSettings settings)
        {
            var validationErrors = new List<PageValidationError>();

            // The cast requires the V3 shared settings type; any other type throws.
            var sharedSettings = (GarsaviaForAdSharedSettingsV3)settings.SharedSettings;

            // Selection counts if all users are enforced or any list is non-empty, e.g. one group
            // alone passes.
            var anySelected =
                sharedSettings.MonitoredUsers.EnforceForAllUsers ||
                sharedSettings.MonitoredUsers.ContainersOUs.Any() ||
                sharedSettings.MonitoredUsers.Groups.Any() ||
                sharedSettings.MonitoredUsers.Users.Any();

            if (!anySelected)
            {
                validationErrors.Add(new PageValidationError()
                {
                    Status = PageValidationStatus.Invalid,
                    FieldName = "Users",
                    Message = "No entities selected for monitoring.",
                });
            }

            // The list is empty when something was selected.
            return new PageValidationResult(validationErrors);
        }
    }
}
