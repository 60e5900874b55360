/*
 * Checks a product key through the injected API key validator and returns a
 * LicensePageValidationResult that carries both the errors and the account status response. An
 * active key gives no errors. Any other status gives one Invalid error with a fixed message chosen
 * by that status. An exception gives one Error-status entry holding the exception's message.
 */
using System;
using System.Collections.Generic;
using ZalroLia.Abstract;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Constants;
using GarsaviaSharedCode.Exceptions;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ZalroLia.Concrete.Validators
{
    public class ProductSubscriptionContentValidator : IPageLicenseContentValidator
    {
        private readonly IApiKeyValidator apiKeyValidator;

        public ProductSubscriptionContentValidator(IApiKeyValidator apiKeyValidator)
        {
            this.apiKeyValidator = apiKeyValidator;
        }

        public LicensePageValidationResult Validate(string keyToValidate)
        {
            // Starts as an empty response, so the result still carries a response object when the
            // validator call throws.
            var response = new AccountStatusResponse();

            var validationErrors = new List<PageValidationError>();
            try
            {
                response = apiKeyValidator.ValidateAndReturnResult(keyToValidate);

                if (response.KeyStatus != ApiKeyStatus.Active)
                {
                    string message;
                    switch (response.KeyStatus)
                    {
                        case ApiKeyStatus.Abandoned:
                            message = $"Your account is INACTIVE."; 
                            break;
                        case ApiKeyStatus.Inactive:
                            message = $"The product key is INACTIVE."; 
                            break;
                        case ApiKeyStatus.InvalidApiKey:
                            // A blank key such as "" or "  " is reported as MISSING; any other
                            // rejected key is reported as INVALID.
                            message = String.IsNullOrWhiteSpace(keyToValidate)
                                ? $"The product key is MISSING."
                                : $"The product key is INVALID.";
                            break;
                        default:
                            // Every other non-active status, including values not listed above, is
                            // reported as a communication failure.
                            message = $"Cannot communicate with Garsavia API.";
                            break;
                    }

                    validationErrors.Add(new PageValidationError
                    {
                        Status = PageValidationStatus.Invalid,
                        FieldName = "keyToValidate",
                        Message = message
                    });
                }
            }
            catch (Exception e)
            {
                // Status Error, unlike Invalid above, marks that the check itself failed rather
                // than that the key was rejected.
                validationErrors.Add(new PageValidationError
                {
                    Status = PageValidationStatus.Error,
                    FieldName = "keyToValidate",
                    Message = e.Message
                });
            }
            
            return new LicensePageValidationResult(validationErrors, response);
        }
    }
}
