/*
 * Outcome reported when the setup wizard closes: completed, cancelled, or incomplete.
 */
namespace ZalroLia.Models
{
	public enum SetupWizardCloseResult
	{
		WizardComplete,
		Cancel,
		Incomplete
	}
}
