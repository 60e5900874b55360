/*
 * Collects column mappings for TClass into a private CsvHelper ClassMap. Each Map call sets a
 * member's header name, and the first overload also fixes its column position. Register then
 * passes that inner map to a callback, which is how CsvFileWriter gets it into the writer's
 * configuration.
 */
using System;
using System.Linq.Expressions;
using CsvHelper.Configuration;
using ZalroLia.Abstract.ReportingSupport.Csv;

namespace ZalroLia.Concrete.ReportingSupport.Csv
{
    public class CsvHeaderMap<TClass>
        : ICsvHeaderMap<TClass>, ICsvHeaderMapRegistration
        where TClass : class
    {
        private readonly CsvHelperHeaderMap innerMap;

        public CsvHeaderMap()
        {
            innerMap = new CsvHelperHeaderMap();
        }

        public void Map<TMember>(Expression<Func<TClass, TMember>> expression, int index, string name)
        {
            innerMap.Map(expression).Index(index).Name(name);
        }

        public void Map<TMember>(Expression<Func<TClass, TMember>> expression, string name)
        {
            innerMap.Map(expression).Name(name);
        }

        public void Register<TMap>(Action<TMap> registerMapAction)
            where TMap : class
        {
            // The as cast passes null to the callback when the inner map is not a TMap;
            // CsvFileWriter asks for ClassMap<T>, which the inner map derives from.
            registerMapAction(innerMap as TMap);
        }

        private class CsvHelperHeaderMap : ClassMap<TClass> { }
    }
}
