/*
 * Registers a header map type through a callback that configures the map instance.
 */
using System;

namespace ZalroLia.Abstract.ReportingSupport.Csv
{
    public interface ICsvHeaderMapRegistration
    {
        void Register<TMap>(Action<TMap> registerMapAction) where TMap : class;
    }
}
