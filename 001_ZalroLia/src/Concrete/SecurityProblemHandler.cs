/*
 * Shows a scrolling message box when the notifier reports insufficient registry, filesystem or
 * LDAP permissions while a wrapped operation runs. Execute turns handling on for the length of one
 * delegate through a reference count, so nested or overlapping calls share a single event
 * subscription. The first enable clears the per-source "shown" flags and subscribes, and the count
 * returning to zero unsubscribes. Each handler posts its message to the main form with InvokeAsync
 * at most once per enabled period. The handlers call through MainFormView, so it has to be set
 * before any permission event arrives; Dispose clears it.
 */
using System;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIViews;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Constants;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.Events;

namespace ZalroLia.Concrete
{
    public class SecurityProblemHandler : ISecurityProblemHandler
    {
        /// <summary>
        /// Placeholders: {0} the source passed in, {1} registry root, {2} common data folder, {3}
        /// domain default naming context (used twice), {4} and {5} two container distinguished
        /// names, {6} an extra group name.
        /// </summary>
        private const string InsufficientRightsMessageTemplate =
            "The preceding action could not be completed due to insufficient {0} permissions.\r\n\r\n" +
            "You must be a member of one of the following groups to use this application: Domain Admins, Enterprise Admins, {6}\r\n\r\n" +
            "If you are a member of one of these groups, and still seeing this message, " +
            "please verify that the permissions below have been granted to these groups:\r\n\r\n" +
            "REGISTRY\r\n" +
            "• Full Control to the HKLM Registry key \"{1}\" including all subkeys\r\n\r\n" +
            "FILESYSTEM\r\n" +
            "• Full Control to the folder \"{2}\" including all files and subfolders\r\n\r\n" +
            "ACTIVE DIRECTORY\r\n" +
            "• The following rights to \"{3}\" including all descendants\r\n" + 
            "\t• List Contents\r\n" +
            "\t• Read All Properties\r\n" +
            "\t• Read Permissions\r\n" +
            "\t\r\n" +
            "• The following rights to \"{3}\" only\r\n" +
            "\t• Replicating Directory Changes\r\n" +
            "\t• Replicating Directory Changes All\r\n" +
            "\t• Replicating Directory Changes In Filtered Set\r\n" +
            "\t• Replication synchronization\r\n" +
            "\t\r\n" +
            "• The following rights to \"{4}\" including all descendants\r\n" + 
            "\t• List Contents\r\n" +
            "\t• Read All Properties\r\n" +
            "\t• Write All Properties\r\n" +
            "\t• Delete\r\n" +
            "\t• Read Permissions\r\n" +
            "\t• Create Child Objects (Container class only)\r\n" +
            "\t• Delete Child Objects (Container class only)\r\n" +
            "\t\r\n" +
            "• The following rights to \"{5}\" including all descendants\r\n" +
            "\t• List Contents\r\n" +
            "\t• Read All Properties\r\n" +
            "\t• Write All Properties\r\n" +
            "\t• Delete\r\n" +
            "\t• Read Permissions\r\n" +
            "\t• Create Child Objects (Container class only)\r\n" +
            "\t• Delete Child Objects (Container class only)";

        private readonly ISecurityProblemNotifier notifier;
        private readonly IMessageBoxProvider messageBoxProvider;
        private readonly IAdDataAccessProvider adDataAccessProvider;

        /// <summary>
        /// Count of outstanding enables; Enabled reports true while it is above zero, and disabling
        /// at zero is ignored, so the count never goes negative.
        /// </summary>
        private int enabledRefCount = 0;

        /// <summary>
        /// Guards the reference count, the subscription changes and the shown flags.
        /// </summary>
        private readonly object syncObj = new object();

        /// <summary>
        /// A "Shown" flag is set once a message for that source is queued in the current enabled
        /// period and is reset only when the count goes from 0 to 1. The matching "Showing" flag is
        /// true only while that source's box is on screen.
        /// </summary>
        private bool registryErrorShown = false;
        private bool registryErrorShowing = false;
        private bool filesystemErrorShown = false;
        private bool filesystemErrorShowing = false;
        private bool ldapErrorShown = false;
        private bool ldapErrorShowing = false;

        public SecurityProblemHandler(
            ISecurityProblemNotifier notifier,
            IMessageBoxProvider messageBoxProvider,
            IAdDataAccessProvider adDataAccessProvider)
        {
            this.notifier = notifier;
            this.messageBoxProvider = messageBoxProvider;
            this.adDataAccessProvider = adDataAccessProvider;
        }

        public bool Enabled
        {
            get { return enabledRefCount > 0; }
            set
            {
                lock (syncObj)
                {
                    // Nested Execute trace: outer enable gives 1 (reset flags and subscribe),
                    // inner gives 2 (nothing), inner disable gives 1 (nothing), outer disable
                    // gives 0 (unsubscribe).
                    if (value)
                    {
                        enabledRefCount++;
                    }
                    else
                    {
                        if (enabledRefCount > 0)
                        {
                            enabledRefCount--;
                        }
                    }

                    if (enabledRefCount == 0)
                    {
                        notifier.InsufficientRegistryPermissionError -= NotifierOnInsufficientRegistryPermissionError;
                        notifier.InsufficientFileSystemPermissionError -= NotifierOnInsufficientFileSystemPermissionError;
                        notifier.InsufficientLdapPermissionError -= NotifierOnInsufficientLdapPermissionError;
                    }
                    else if(value && enabledRefCount == 1)
                    {
                        registryErrorShown = false;
                        filesystemErrorShown = false;
                        ldapErrorShown = false;

                        notifier.InsufficientRegistryPermissionError += NotifierOnInsufficientRegistryPermissionError;
                        notifier.InsufficientFileSystemPermissionError += NotifierOnInsufficientFileSystemPermissionError;
                        notifier.InsufficientLdapPermissionError += NotifierOnInsufficientLdapPermissionError;
                    }
                }
            }
        }

        public IMainFormView MainFormView { get; set; }

        public T Execute<T>(Func<T> func)
        {
            // Enabled before the call and disabled in finally, so the count is restored even when
            // func throws; the result is returned unchanged.
            Enabled = true;
            try
            {
                return func();
            }
            finally
            {
                Enabled = false;
            }
        }

        public void Execute(Action action)
        {
            // The action is adapted to a Func returning null, so both overloads share the same
            // enable and disable path.
            Execute(() =>
            {
                action();
                return (Object)null;
            });
        }

        public void Dispose()
        {
            // Only drops the form reference; it does not change the count or the event
            // subscriptions.
            MainFormView = null;
        }

        private void NotifierOnInsufficientRegistryPermissionError(object sender, InsufficientPermissionErrorEventArgs e)
        {
            lock (syncObj)
            {
                // The flag is set right after queuing and inside the lock, so events arriving
                // together from several threads queue one message per source. The box itself opens
                // later on the UI thread.
                if (!registryErrorShown)
                {
                    MainFormView.InvokeAsync(() =>
                    {
                        // The field is passed by ref through the captured instance, so the flag
                        // changes the handler's state and not a copy.
                        ShowInsufficientPermissionsMessage("Registry", ref registryErrorShowing);
                    });
                    registryErrorShown = true;
                }
            }
        }

        private void NotifierOnInsufficientFileSystemPermissionError(object sender, InsufficientPermissionErrorEventArgs e)
        {
            lock (syncObj)
            {
                if (!filesystemErrorShown)
                {
                    MainFormView.InvokeAsync(() =>
                    {
                        ShowInsufficientPermissionsMessage("filesystem", ref filesystemErrorShowing);
                    });
                    filesystemErrorShown = true;
                }
            }
        }

        private void NotifierOnInsufficientLdapPermissionError(object sender, InsufficientLdapPermissionErrorEventArgs e)
        {
            lock (syncObj)
            {
                if (!ldapErrorShown)
                {
                    MainFormView.InvokeAsync(() =>
                    {
                        ShowInsufficientPermissionsMessage("Active Directory", ref ldapErrorShowing);
                    });
                    ldapErrorShown = true;
                }
            }
        }

        private void ShowInsufficientPermissionsMessage(string source, ref bool showing)
        {
            //prevent modal from being displayed more than once at once (causes lockup)
            if (showing) return;
            // A modal box runs its own message loop, so another queued callback for the same
            // source can start while one is open; the check above makes that callback return
            // instead of stacking a second modal.
            showing = true;

            try
            {
                // The format arguments are gathered only when the box is about to open, and this
                // includes a directory query for the domain naming context.
                messageBoxProvider.ShowScrollingMessageOk(MainFormView,
                    String.Format(InsufficientRightsMessageTemplate,
                        source,
                        LocalStorage.CurrentRegistryRoot,
                        LocalStorage.CommonDataFolder,
                        adDataAccessProvider.GetDomainAttributes(null).DefaultNamingContext,
                        AdContainerId.Garsavia().DistinguishedName,
                        AdContainerId.GarsaviaTest().DistinguishedName,
                        "Garsavia Admins"),
                    System.Windows.Forms.MessageBoxIcon.Hand);
            }
            finally
            {
                // Reset in finally, so an exception while building or showing the message still
                // lets later errors for this source be displayed.
                showing = false;
            }
        }
    }
}
