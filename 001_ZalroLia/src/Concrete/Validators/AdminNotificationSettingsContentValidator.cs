/*
 * Checks the administrative notification email list in the shared settings and returns a
 * PageValidationResult holding at most one error, always on the
 * AdministrativeNotificationEmailAddresses field. An empty list gives an "at least one address"
 * error. Otherwise each address goes through the injected syntax validator, and all the failures
 * are reported together in one message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroLia.Abstract;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Constants;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ZalroLia.Concrete.Validators
{
    public class AdminNotificationSettingsContentValidator : IPageContentValidator
    {
        private readonly IEmailAddressSyntaxValidator syntaxValidator;

        public AdminNotificationSettingsContentValidator(IEmailAddressSyntaxValidator syntaxValidator)
        {
            this.syntaxValidator = syntaxValidator;
        }

        public PageValidationResult Validate(GarsaviaForAdCompositeSettings settings)
        {
            var validationErrors = new List<PageValidationError>();
            
            // The result always wraps this list, so no errors means the page passed.
            ValidateRemediationEmailAddresses(settings, validationErrors);

            return new PageValidationResult(validationErrors);
        }

        private void ValidateRemediationEmailAddresses(GarsaviaForAdCompositeSettings settings, List<PageValidationError> validationErrors)
        {
            var invalidEmailAddresses = new List<string>();
            // The cast requires SharedSettings to be GarsaviaForAdSharedSettingsV5 at run time;
            // any other type throws InvalidCastException before anything is checked.
            var addresses = ((GarsaviaForAdSharedSettingsV5)settings.SharedSettings).Administration.AdministrativeNotificationEmailAddresses;
            if (!addresses.Any())
            {
                var pageValidationError = new PageValidationError
                {
                    Status = PageValidationStatus.Invalid,
                    FieldName = "AdministrativeNotificationEmailAddresses",
                    Message = "You must enter at least one email address.",
                };
                validationErrors.Add(pageValidationError);
            }
            else
            {
                // Every address is checked with no early exit, so the message lists all the
                // failing entries in their original order, including repeats.
                foreach (var emailAddress in addresses)
                {
                    if (!syntaxValidator.Validate(emailAddress))
                    {
                        invalidEmailAddresses.Add(emailAddress);
                    }
                }

                if (invalidEmailAddresses.Any())
                {
                    string errMessage;
                    // Example: one bad entry "a@" gives "...email address is not valid: a@", while
                    // "a@" and "b" give "...email addresses are not valid: a@; b".
                    if (invalidEmailAddresses.Count == 1)
                    {
                        errMessage = $"The following email address is not valid: {invalidEmailAddresses[0]}";
                    }
                    else
                    {
                        errMessage = $"The following email addresses are not valid: {String.Join("; ", invalidEmailAddresses)}";
                    }
                    var pageValidationError = new PageValidationError
                    {
                        Status = PageValidationStatus.Invalid,
                        FieldName = "AdministrativeNotificationEmailAddresses",
                        Message = errMessage,
                    };
                    validationErrors.Add(pageValidationError);
                }
            }
        }
    }
}
