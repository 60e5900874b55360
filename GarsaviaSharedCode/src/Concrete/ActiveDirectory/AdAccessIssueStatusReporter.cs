using System.Collections.Generic;
using System.Linq;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.Ldap;

namespace GarsaviaSharedCode.Concrete.ActiveDirectory
{
	/// <summary>
	/// Collects the objects skipped during one job. Begin clears the list; End logs it and keeps it, so
	/// the job can still ask for it afterwards.
	/// </summary>
	public class AdAccessIssueStatusReporter : IAdAccessIssueStatusReporter
	{
		private readonly ILoggerService loggerService;
		/// <summary>
		/// Keys ignore case, so one object reported under differently cased names counts once.
		/// </summary>
		private readonly Dictionary<string, List<string>> skipped = new Dictionary<string, List<string>>(System.StringComparer.OrdinalIgnoreCase);
		private AdAccessSource source;

		public AdAccessIssueStatusReporter(ILoggerService loggerService)
		{
			this.loggerService = loggerService;
		}

		public void Begin(AdAccessSource source)
		{
			// One lock guards the list and the source, so End never logs a source with another
			// job's list.
			lock (skipped)
			{
				this.source = source;
				skipped.Clear();
			}
		}

		public void End()
		{
			lock (skipped)
			{
				// Nothing is logged when nothing was skipped.
				if (skipped.Count > 0)
				{
					loggerService.Warn(LogEventCategory.AdAccess, LogEventFunctionalArea.AdQuery,
						$"[{source}] Skipped {skipped.Count} directory object(s) whose attributes could not be read: "
						+ string.Join("; ", skipped.Select(x => $"{x.Key} ({string.Join(", ", x.Value)})")));
				}
			}
		}

		public void ReportSkippedObject(LdapDirectoryObject directoryObject, string attributeName)
		{
			lock (skipped)
			{
				if (!skipped.TryGetValue(directoryObject.DistinguishedName, out var attributes))
				{
					skipped[directoryObject.DistinguishedName] = attributes = new List<string>();
				}
				// Attribute names are compared with default string equality, so these are
				// case-sensitive.
				if (!attributes.Contains(attributeName))
				{
					attributes.Add(attributeName);
				}
			}
		}

		public IReadOnlyDictionary<string, IEnumerable<string>> GetSkippedObjects()
		{
			lock (skipped)
			{
				// Returns copies, so the caller can read them outside the lock and later reports
				// don't change them.
				return skipped.ToDictionary(x => x.Key, x => (IEnumerable<string>)x.Value.ToList(), System.StringComparer.OrdinalIgnoreCase);
			}
		}
	}
}
