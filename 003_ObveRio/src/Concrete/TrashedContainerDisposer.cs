/*
 * Permanently removes directory containers whose cn starts with "TRASH-" anywhere below the given
 * distinguished name. DeleteTrashContainers runs one subtree search and then walks the results.
 * Before each container it waits on the cancel token for up to 250 ms, then deletes the container
 * if it still exists. A failed delete is logged and passed to TryReportErrorIfServerContainer.
 * That method raises a health status report only when the container's parent is named "Servers"
 * and a server record can be read from it. Errors are logged and never rethrown, and start and
 * finish messages bracket each run.
 */
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.Ldap;
using GarsaviaSharedCode.Models.Ldap.Filters;
using System;
using System.Collections.Generic;
using System.Threading;


namespace ObveRio.Concrete
{
    public class TrashedContainerDisposer : Abstract.ITrashedContainerDisposer
    {
        private readonly IAdDataAccessProvider adDataAccessProvider;
        private readonly ILoggerService logger;
        private readonly IServiceHealthStatusReporter statusReporter;


        /////////////////////////////////////////////////////////////////////////////////
        public TrashedContainerDisposer(
            IAdDataAccessProvider adDataAccessProvider,
            ILoggerService logger,
            IServiceHealthStatusReporter statusReporter)
        {
            this.adDataAccessProvider = adDataAccessProvider;
            this.logger = logger;
            this.statusReporter = statusReporter;
        }



        /////////////////////////////////////////////////////////////////////////////////
        public void DeleteTrashContainers(DistinguishedName searchDistinguishedName, CancellationToken cancelToken)
        {
            logger.Info(LogEventCategory.ForActiveDirectoryService,
                        LogEventFunctionalArea.Permanency,
                       "Starting permanent removal of trash containers.");

            try
            {
                var filterBuilder = new LdapFilterBuilder();
                // The prefix match combined with the subtree scope finds trash containers at any
                // depth below the search base. Only objectGUID is requested, because each result's
                // DistinguishedName is what drives the delete.
                filterBuilder.AddCriterion("cn", LdapFilterCriterionOperator.StartsWith, "TRASH-");

                IReadOnlyList<LdapDirectoryObject> results = null;

                // The search has its own try block so that a failed search logs a specific message
                // and returns early. The finally block still logs the finish message.
                try
                {
                    results = adDataAccessProvider.GetChildObjects(searchDistinguishedName.ToString(), 
                                                                    System.DirectoryServices.SearchScope.Subtree,
                                                                    filterBuilder.Build(),
                                                                    new string[] { "objectGUID" },
                                                                    cancelToken);
                }
                catch(Exception ex)
                {
                    logger.Error(LogEventCategory.ForActiveDirectoryService,
                                LogEventFunctionalArea.Permanency,
                                ex,
                               "Failed to execute search for trash containers: " + ex.Message);

                    return;
                }
                
                logger.Info(LogEventCategory.ForActiveDirectoryService,
                            LogEventFunctionalArea.Permanency,
                           $"Found {results.Count} trash container(s) to remove.");

                foreach (var containerObj in results)
                {
                    // Each container waits on the token for up to 250 ms first. A true result
                    // stops the loop, and the remaining containers are left in place.
                    if (Utilities.TryWaitForCancel(cancelToken, TimeSpan.FromMilliseconds(250)))
                    {
                        logger.Info(LogEventCategory.ForActiveDirectoryService,
                                        LogEventFunctionalArea.Permanency,
                                       "Aborting trash container removal. The service is stopping.");

                        return;
                    }

                    try
                    {
                        // Containers that no longer exist when they are reached are skipped, so
                        // they produce no delete errors.
                        if (adDataAccessProvider.ObjectExists(containerObj.DistinguishedName))
                        {
                            adDataAccessProvider.DeleteObject(containerObj.DistinguishedName, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed delete affects only this container, and the loop moves on to
                        // the next one.
                        logger.Error(LogEventCategory.ForActiveDirectoryService,
                                    LogEventFunctionalArea.Permanency,
                                    ex,
                                   $"Error removing trashed container {containerObj.DistinguishedName}: {ex.Message}");

                        TryReportErrorIfServerContainer(containerObj.DistinguishedName, ex);
                    }
                }
            }
            catch(Exception ex)
            {
                // This catches failures outside the search and the per-container blocks, such as
                // building the filter or logging.
                logger.Error(LogEventCategory.ForActiveDirectoryService,
                            LogEventFunctionalArea.Permanency,
                            ex,
                           $"Error finding trashed containers: {ex.Message}");
            }
            finally
            {
                // This runs on every exit path, including the early returns after a search failure
                // or cancellation.
                logger.Info(LogEventCategory.ForActiveDirectoryService,
                            LogEventFunctionalArea.Permanency,
                           "Finish permanent removal of trash containers.");
            }

        }




        /////////////////////////////////////////////////////////////////////////////////
        private void TryReportErrorIfServerContainer(string dn, Exception exception)
        {
            try
            {
                // Example: for "CN=TRASH-1,CN=Servers,DC=example,DC=com" the parent's name is
                // "Servers". The comparison ignores case under the current culture.
                var parentDn = DistinguishedName.Create(dn).GetParentDn();
                var isServerContainer = string.Equals(parentDn.Name, "Servers", StringComparison.CurrentCultureIgnoreCase);

                if(isServerContainer)
                {

                    // A null record means there is no server identity to report, so nothing is
                    // sent.
                    var serverRecord = adDataAccessProvider.ReadUrlPayload<GarsaviaAdServer>(dn);

                    if(serverRecord != null)
                    {
                        statusReporter.ReportUnableToRemoveServerRecord(serverRecord.MachineId, serverRecord.ServerName, exception);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures while reporting are only logged, so the deletion loop in the caller
                // keeps going.
                logger.Error(LogEventCategory.ForActiveDirectoryService,
                            LogEventFunctionalArea.Permanency,
                            ex,
                           $"Failed to report error when deleting server container: {ex.Message}");
            }
        }
    }






}
