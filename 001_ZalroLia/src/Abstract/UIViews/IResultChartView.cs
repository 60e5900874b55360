/*
 * Declares a contract for a dockable page showing a chart control and message label, which renders
 * monthly result data on request.
 */
using ZalroLia.Models;

namespace ZalroLia.Abstract.UIViews
{
    public interface IResultChartView : IBaseDockablePageContent
    {
        IControl ChartResults { get; }
        IControl LabelMessage { get; }
        bool Visible { get; set; }

        void RenderChartData(ResultChartDataLastNMonths data);
        void Reload(int dataType);
    }
}
