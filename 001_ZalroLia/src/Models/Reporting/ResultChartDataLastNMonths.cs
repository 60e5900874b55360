/*
 * Chart series of dated points, each holding password API call and match counts plus hint text.
 */
using System;
using System.Collections.Generic;

namespace ZalroLia.Models.Reporting
{
    public class ResultChartDataLastNMonths
    {
        /// <summary>
        /// Created here; since the property has no setter, callers fill this list rather than
        /// replace it.
        /// </summary>
        public ResultChartDataLastNMonths()
        {
            DataPoints = new List<ResultChartDataLastNMonthsDataPoint>();
        }

        public List<ResultChartDataLastNMonthsDataPoint> DataPoints { get; }
    }

    public class ResultChartDataLastNMonthsDataPoint
    {
        public DateTime Date { get; set; }
        public uint PasswordApiMatches { get; set; }
        public uint PasswordApiCalls { get; set; }
        public string HintText { get; set; }
    }
}
