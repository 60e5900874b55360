/*
 * Error message built from template text, with an optional token, link and related service health
 * item.
 */
using GarsaviaSharedCode.Models;

namespace ZalroLia.Models
{
    public class ErrorMessageData
    {
        public string TemplateText { get; set; }
        public string Token { get; set; }
        public string LinkText { get; set; }
        public string LinkTargetId { get; set; }
        public ServiceHealthStatusDataItem Data { get; set; }

        public ErrorMessageData(string templateText)
        {
            TemplateText = templateText;
        }

        /// <summary>
        /// Starts the template as an empty string rather than null; the other properties stay null
        /// until set.
        /// </summary>
        public ErrorMessageData()
        {
            TemplateText = string.Empty;
        }
    }
}
