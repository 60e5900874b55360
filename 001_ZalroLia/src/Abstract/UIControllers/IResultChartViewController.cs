/*
 * Declares a contract for a disposable controller that reloads its chart view for a numeric data
 * type.
 */
using System;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IResultChartViewController : IDisposable
    {
        IResultChartView ViewContext { get; set; }

        void Reload(int dataType);
    }
}
