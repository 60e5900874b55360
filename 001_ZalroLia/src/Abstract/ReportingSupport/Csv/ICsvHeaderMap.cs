/*
 * Maps members of TClass, chosen by expression, to CSV column names. One overload also fixes the
 * column index.
 */
using System;
using System.Linq.Expressions;

namespace ZalroLia.Abstract.ReportingSupport.Csv
{
    public interface ICsvHeaderMap<TClass> where TClass : class
    {
        void Map<TMember>(Expression<Func<TClass, TMember>> expression, int index, string name);
        void Map<TMember>(Expression<Func<TClass, TMember>> expression, string name);
    }
}
