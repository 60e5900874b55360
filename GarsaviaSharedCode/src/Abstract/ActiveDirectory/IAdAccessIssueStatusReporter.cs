using System.Collections.Generic;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.Ldap;

namespace GarsaviaSharedCode.Abstract.ActiveDirectory
{
	/// <summary>
	/// Collects the directory objects whose attributes could not be read during one job.
	/// </summary>
	public interface IAdAccessIssueStatusReporter
	{
		/// <summary>
		/// Starts collecting for the given job.
		/// </summary>
		void Begin(AdAccessSource source);

		/// <summary>
		/// Ends the job and reports what was skipped.
		/// </summary>
		void End();

		void ReportSkippedObject(LdapDirectoryObject directoryObject, string attributeName);

		/// <summary>
		/// The skipped objects by distinguished name, with the attributes that could not be read.
		/// </summary>
		IReadOnlyDictionary<string, IEnumerable<string>> GetSkippedObjects();
	}
}
