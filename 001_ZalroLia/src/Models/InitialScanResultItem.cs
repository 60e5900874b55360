/*
 * One account row from an initial password scan: flags about the account and its password, a
 * chosen remediation, and display text derived from those values.
 */
using System.Collections.Generic;
using System.ComponentModel;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Models.PolicyEnforcement;

namespace ZalroLia.Models
{
    public class InitialScanResultItem
    {
        public bool Checked { get; set; }
        public bool BadPassword { get; set; }
        public string AccountName { get; set; }
        public string AccountEmail { get; set; }
        public string Sha2OfNtlmHash { get; set; }
        public bool Exposed { get; set; }
        public bool IsAdministrator { get; set; }
        public bool PasswordExpired { get; set; }
        public bool PasswordNeverExpires { get; set; }
        public bool AccountStale { get; set; }
        public InitialScanRemediationKind SelectedRemediation { get; set; }

        /// <summary>
        /// Maps the remediation kind to its display label; any value outside the three handled
        /// kinds, such as an integer cast into the enum, throws InvalidEnumArgumentException.
        /// </summary>
        public string SelectedRemediationText
        {
            get
            {
                switch (SelectedRemediation)
                {
                    case InitialScanRemediationKind.None:
                        return "None";
                    case InitialScanRemediationKind.ForcePasswordChange:
                        return "Force Password Change on Next Login";
                    case InitialScanRemediationKind.DisableAccount:
                        return "Disable Account";
                    default:
                        throw new InvalidEnumArgumentException(nameof(SelectedRemediation), (int)SelectedRemediation, typeof(InitialScanRemediationKind));
                }
            }
        }

        public int NumberOfAccountsWithSameHash { get; set; }
        /// <summary>
        /// Three-way label: BadPassword false gives No whatever Exposed is; BadPassword true and
        /// Exposed true gives Compromised; BadPassword true and Exposed false gives Weak.
        /// </summary>
        public string BadPasswordText
        {
            get
            {
                if (BadPassword)
                {
                    if (Exposed)
                    {
                        return "Compromised";
                    }

                    return "Weak";
                }

                return "No";
            }
        }

        /// <summary>
        /// Starts as an empty dictionary, so it can be enumerated without a null check unless it is
        /// replaced with null.
        /// </summary>
        public IReadOnlyDictionary<PasswordRejectionReason, MatchAttributesBase> RejectReasons { get; set; }
            = new Dictionary<PasswordRejectionReason, MatchAttributesBase>();
    }
}
