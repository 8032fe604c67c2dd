/*
 * Lists the plug-ins that CheckForUpdates returns and installs the one chosen. ShowCheckForUpdates
 * runs the check with the given CheckForUpdatesInfo as the mode opens, fills a list with one entry
 * per plug-in, and sets OkResult so that OK installs the selected plug-in and closes with it.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using NGApplicationManager;
using NGSolutionGlobals;

namespace NGDialogs
{
    /// <summary>CHECK_FOR_UPDATES: lists the newer plug-ins the check finds and installs the chosen one.</summary>
    public partial class ConfigPopupDialog
    {
        partial void ShowCheckForUpdates(object data)
        {
            ApplicationManager manager = ApplicationManager.GetManager();
            // data must be a CheckForUpdatesInfo; the check runs once, before the list is built.
            List<ScannerPlugInVersion> updates = manager.CheckForUpdates((CheckForUpdatesInfo)data);
            SetDialogTitle("Check for Updates");
            ListBox list = new ListBox();
            foreach (ScannerPlugInVersion update in updates)
                list.Items.Add(new ListBoxItem { Content = update.FullName + "  " + update.FirmwareDisplayName, Tag = update });
            ContentHost.Content = list;
            tbkStatus.Text = updates.Count == 0 ? "No newer plug-ins are available." : "Choose the plug-in to install.";
            btnOK.Content = "Install";
            btnOK.IsEnabled = updates.Count > 0;
            OkResult = () =>
            {
                ListBoxItem chosen = list.SelectedItem as ListBoxItem;
                // With nothing selected OK keeps the window open.
                if (chosen == null)
                    return null;
                // InstallUpdate returns before the plug-in is handed back, so the dialog closes
                // only after the install call.
                manager.InstallUpdate((ScannerPlugInVersion)chosen.Tag);
                return chosen.Tag;
            };
        }
    }
}
