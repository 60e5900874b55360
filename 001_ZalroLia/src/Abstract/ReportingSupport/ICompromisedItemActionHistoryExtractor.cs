/*
 * Extracts the event log history of actions taken on one compromise tracking item and returns it
 * as a list.
 */
using System.Collections.Generic;
using ZalroLia.Models.Reporting;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace ZalroLia.Abstract.ReportingSupport
{
	public interface ICompromisedItemActionHistoryExtractor
	{
        IList<CompromiseActionHistoryEventLogItem> ExtractEventLogs(CompromiseTrackingItem compromiseTrackingItem);
    }
}
