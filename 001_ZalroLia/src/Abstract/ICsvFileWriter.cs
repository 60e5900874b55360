/*
 * Declares contracts for writing reference-type rows to a CSV file, either from a sequence or
 * through a callback. A header map binds member expressions to column names, with an optional
 * column index.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ZalroLia.Abstract
{
    public interface ICsvFileWriter<T>
        where T : class
    {
        ICsvHeaderMap<T> HeaderMap { get; }
        /// <summary>
        /// The caller's action is given an Action&lt;T&gt; that it can call once for each row to
        /// write.
        /// </summary>
        void Write(string filename, Action<Action<T>> writeAction);
        void Write(string filename, IEnumerable<T> items);
    }

    public interface ICsvHeaderMapRegistration
    {
        void Register<TMap>(Action<TMap> registerMapAction)
            where TMap : class;
    }

    public interface ICsvHeaderMap<TClass>
        where TClass : class
    {
        void Map<TMember>(Expression<Func<TClass, TMember>> expression, int index, string name);
        void Map<TMember>(Expression<Func<TClass, TMember>> expression, string name);
    }
}
