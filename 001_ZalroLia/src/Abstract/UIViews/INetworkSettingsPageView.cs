/*
 * Describes the network settings page with timeout, proxy and API endpoint fields. The timeout,
 * endpoint and bypass flag are plain values, while the proxy address, port, user and password are
 * reached only through IControl handles. The API connection test has a button and a status label.
 */
using System.Windows.Forms;

namespace ZalroLia.Abstract.UIViews
{
    public interface INetworkSettingsPageView :
        IBaseDockablePageContent
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        IControl NumericUpDownTimeout { get; }
        IControl TextBoxProxyAddress { get; }
        IControl TextBoxProxyPort { get; }
        IControl TextBoxProxyUser { get; }
        IControl TextBoxProxyPassword { get; }
        IControl ButtonTestGarsaviaApiConnection { get; }
        IControl LabelTestGarsaviaApiConnectionStatus { get; }

        int TimeoutValue { get; set; }

        string GarsaviaApiEndpoint { get; set; }


        bool GarsaviaApiBypassProxy { get; set; }

        IControl ButtonSave { get; }
        IControl ButtonRevert { get; }
    }
}
