/*
 * Describes an outer wizard page with header text, details and additional details strings.
 */
namespace ZalroLia.Abstract
{
    public interface IOuterWizardPage : IContentPage
    {
        string HeaderText { get; set; }
        string Details { get; set; }
        string AdditionalDetails { get; set; }
    }
}
