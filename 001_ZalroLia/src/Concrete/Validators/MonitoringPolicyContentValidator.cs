/*
 * Validates one monitoring policy against fixed rules and, for name uniqueness, against the other
 * policies in the composite settings. Each rule is checked on its own and adds its own error, so
 * one call can return several errors, two of them possibly on Name. The default policy cannot be
 * disabled. At least one container/OU, group or user must be selected. The name must not be blank
 * and must not match another policy's name, ignoring case. When both password length limits are
 * on, the minimum must be below the maximum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroLia.Abstract;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Concrete.Validators
{
    public class MonitoringPolicyContentValidator : IPagePolicyContentValidator
    {
        public PageValidationResult Validate(GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5.MonitoringPolicy policy,
            GarsaviaForAdCompositeSettings settings)
        {
            var validationErrors = new List<PageValidationError>();

            if (policy.IsDefault && policy.Disabled)
            {
                validationErrors.Add(new PageValidationError
                {
                    Status = PageValidationStatus.Invalid,
                    FieldName = "Disabled",
                    Message = "Default policy cannot be disabled."
                });
            }

            // Passing needs only one of the three selection lists to be non-empty.
            var anyEntitiesSelected = policy.MonitoredUsers.ContainersOUs.Any() ||
                                      policy.MonitoredUsers.Groups.Any() ||
                                      policy.MonitoredUsers.Users.Any();
            if (!anyEntitiesSelected)
            {
                validationErrors.Add(new PageValidationError
                {
                    Status = PageValidationStatus.Invalid,
                    FieldName = "MonitoredUsers",
                    Message = "No entities selected for monitoring."
                });
            }

            if (String.IsNullOrWhiteSpace(policy.Name))
            {
                validationErrors.Add(new PageValidationError
                {
                    Status = PageValidationStatus.Invalid,
                    FieldName = "Name",
                    Message = "Policy name not specified."
                });
            }

            // When settings is null the lookup yields null and the duplicate check is skipped.
            // Comparing Id leaves out the policy itself, so validating a policy that is already
            // stored does not match its own entry. The name comparison uses the current culture
            // and ignores case, so "Sales" and "SALES" count as duplicates.
            var duplicateNamedPolicy = settings?.SharedSettings.RawMonitoringPolicies.FirstOrDefault(x =>
                String.Equals(x.Name, policy.Name, StringComparison.CurrentCultureIgnoreCase) &&
                !String.Equals(x.Id, policy.Id));
            if (duplicateNamedPolicy != null)
            {
                // This subtype carries the conflicting policy, so the page can point to it.
                validationErrors.Add(new DuplicatePolicyNamePageValidationError
                {
                    Status = PageValidationStatus.Invalid,
                    FieldName = "Name",
                    Message = "Duplicate policy name specified.",
                    DuplicateNamedPolicy = duplicateNamedPolicy
                });
            }

            // The lengths are compared only when both limits are enabled; if either is off, any
            // values pass.
            if (policy.PasswordPolicy.MinimumPasswordLengthPolicy.Enabled &&
                policy.PasswordPolicy.MaximumPasswordLengthPolicy.Enabled)
            {
                // Equal values also fail: minimum 12 with maximum 12 is rejected, while 8 with 12
                // passes.
                if (policy.PasswordPolicy.MinimumPasswordLengthPolicy.MinimumLength >=
                    policy.PasswordPolicy.MaximumPasswordLengthPolicy.MaximumLength)
                {
                    // FieldType tags the error for the minimum-length field specifically.
                    validationErrors.Add(new PasswordPolicyPageValidationError
                    {
                        Status = PageValidationStatus.Invalid,
                        FieldType = PasswordPolicyPageFieldTypes.MinimumPasswordLength,
                        FieldName = "MinimumPasswordLength",
                        Message = $"Minimum password length cannot be greater than or equal to Maximum password Length."
                    });
                }
            }

            return new PageValidationResult(validationErrors);
        }
    }
}
