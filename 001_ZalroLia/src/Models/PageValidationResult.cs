/*
 * Wraps a list of page validation errors and derives validity flags and newline-joined message
 * text from it; the license variant also carries an account status response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ZalroLia.Models
{
    public class PageValidationResult
    {
        public PageValidationResult(IReadOnlyList<PageValidationError> validationErrors)
        {
            ValidationErrors = validationErrors;
        }

        public PageValidationResult()
            : this(new List<PageValidationError>())
        {
        }

        public IReadOnlyList<PageValidationError> ValidationErrors { get; }

        /// <summary>
        /// Valid only when the list is empty, so an entry of any status, not just Error or Invalid,
        /// makes the page invalid.
        /// </summary>
        public bool IsValid => !ValidationErrors.Any();
        public bool HasErrors => ValidationErrors.Any(x => x.Status == PageValidationStatus.Error);
        public bool HasInvalid => ValidationErrors.Any(x => x.Status == PageValidationStatus.Invalid);
        /// <summary>
        /// Joins the messages of one status with newlines, so two Error entries "A" and "B" give
        /// "A" and "B" on separate lines; with no matching entries the result is an empty string.
        /// </summary>
        public string AllErrorText => string.Join(Environment.NewLine, ValidationErrors.Where(x => x.Status == PageValidationStatus.Error).Select(x => x.Message));
        public string AllInvalidText => string.Join(Environment.NewLine, ValidationErrors.Where(x => x.Status == PageValidationStatus.Invalid).Select(x => x.Message));

        public string AllMessageText => string.Join(Environment.NewLine, ValidationErrors.Select(x => x.Message));
    }

    public class LicensePageValidationResult : PageValidationResult
    {
        public LicensePageValidationResult(IReadOnlyList<PageValidationError> validationErrors, AccountStatusResponse accountStatusResponse)
            : base(validationErrors)

        {
            AccountStatus = accountStatusResponse;
        }

        public AccountStatusResponse AccountStatus { get; }
    }
}
