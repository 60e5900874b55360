/*
 * Navigation direction in the setup wizard, with None as the default.
 */
namespace ZalroLia.Models
{
	public enum SetupWizardDirectionType
	{
		None,
		Back,
		Forward
	}
}
