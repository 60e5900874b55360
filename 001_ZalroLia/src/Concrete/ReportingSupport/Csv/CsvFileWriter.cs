/*
 * Writes objects of T to a CSV file with CsvHelper. Write opens the file, registers the class map
 * held by the header map, writes the header row, and then passes the caller a per-record callback.
 * The IEnumerable overload only wraps that callback form. Nothing is written unless the header map
 * also implements ICsvHeaderMapRegistration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CsvHelper;
using ZalroLia.Abstract.ReportingSupport.Csv;

namespace ZalroLia.Concrete.ReportingSupport.Csv
{
    public class CsvFileWriter<T> : ICsvFileWriter<T>
        where T : class
    {
        public CsvFileWriter(ICsvHeaderMap<T> headerMap)
        {
            HeaderMap = headerMap;
        }

        public ICsvHeaderMap<T> HeaderMap { get; }

        public void Write(string filename, Action<Action<T>> writeAction)
        {
            // FileMode.Create replaces any existing file of that name, so an earlier export at the
            // same path is lost.
            using (var fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            using (var sw = new StreamWriter(fs))
            using (var csv = new CsvWriter(sw))
            {
                // The map is registered before WriteHeader so that the header names and column
                // order come from it rather than from T's property names.
                RegisterClassMap(csv);
                csv.WriteHeader<T>();
                csv.NextRecord();

                // Each call of the callback writes one record and ends its row; the callback works
                // only while writeAction runs, because the writer is disposed once the using
                // blocks close.
                writeAction(rec =>
                {
                    csv.WriteRecord(rec);
                    csv.NextRecord();
                });

                csv.Flush();
            }
        }

        public void Write(string filename, IEnumerable<T> items)
        {
            Write(filename, writeAction =>
            {
                foreach (var item in items)
                    writeAction(item);
            });
        }

        /// <summary>
        /// Throws ArgumentException when the header map cannot hand over its CsvHelper map; this
        /// happens before any data rows are written.
        /// </summary>
        private void RegisterClassMap(IWriter writer)
        {
            if (HeaderMap is ICsvHeaderMapRegistration hmReg)
            {
                hmReg.Register<CsvHelper.Configuration.ClassMap<T>>(map => writer.Configuration.RegisterClassMap(map));
            }
            else throw new ArgumentException($"{HeaderMap.GetType().Name} does not implement {nameof(ICsvHeaderMapRegistration)}.");
        }
    }
}
