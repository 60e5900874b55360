/*
 * Writes objects of type T to a CSV file using HeaderMap for its columns. Items come either as a
 * sequence or are pushed one by one through a callback.
 */
using System;
using System.Collections.Generic;

namespace ZalroLia.Abstract.ReportingSupport.Csv
{
	public interface ICsvFileWriter<T> where T : class
	{	    
	    ICsvHeaderMap<T> HeaderMap { get; }

	    void Write(string filename, Action<Action<T>> writeAction);
	    void Write(string filename, IEnumerable<T> items);
	}
}
