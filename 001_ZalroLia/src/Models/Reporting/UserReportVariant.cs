/*
 * Defines flag values naming user report variants, plus an enum of list view group states.
 */
using System;

namespace ZalroLia.Models.Reporting
{
	/// <summary>
	/// Each variant is a distinct power of two, so variants combine with bitwise OR; for example
	/// ReportPolicyUsersAll | ReportCompromisedUsers is 1 + 16 = 17, and None (0) means no variant.
	/// </summary>
	[Flags]
	public enum UserReportVariant
	{
		None = 0,

		// Policy Users Report
		ReportPolicyUsersAll = 1,
		ReportPolicyUsersWithoutCachedCreds = 2,
		ReportPolicyUsersWithCompromisedPasswords = 4,
		ReportPolicyUsersWithCompromisedCredentials = 8,

		// Compromised Users Report
		ReportCompromisedUsers = 16,

		// Special Scenario Users
		ReportPermanentPasswordAllDomain = 32,
		ReportPermanentPasswordPolicy = 64,
		ReportNoPasswordAllDomain = 128,
		ReportNoPasswordPolicy = 256,
		ReportStalePasswordAllDomain = 512,
		ReportStalePasswordPolicy = 1024,
		ReportPolicyUserProtected = 2048,
		ReportPolicyUsersWithNotProtectedDueToInsufficientLicenses = 4096
	}

	public enum ListViewGroupState
	{
		Expanded = 0,
		Collapsed = 1,
		// 0x00000008
		Collapsable = 8,
	}
}
