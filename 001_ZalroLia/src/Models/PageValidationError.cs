/*
 * One validation message for a page field, with its status.
 */
namespace ZalroLia.Models
{
    public class PageValidationError
    {
        public PageValidationStatus Status { get; set; }
        public string FieldName { get; set; }
        public string Message { get; set; }
    }
}
