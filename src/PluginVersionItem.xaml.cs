/*
 * A WPF list item for one scanner plugin version, given together with the whole sorted version
 * list it belongs to. UpdateControl sets the name text and tooltip, collapses the item when the
 * version is unavailable, and shows an up arrow and update button in two cases: the version is
 * latest but not connected, or it is the first list entry while any version is unavailable.
 * Clicking the version raises PluginSelected, sometimes after an info dialog that can cancel it.
 * The update button asks for confirmation, then opens a check-for-updates dialog whose scope
 * depends on how many versions are unavailable, and raises the shared routed action event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

using NGApplicationManager;
using NGDialogs;
using NGSolutionGlobals;


namespace NGConfigTabContent
{
    /// <summary>
    /// Interaction logic for PluginVersionItem.xaml
    /// </summary>
    public partial class PluginVersionItem : UserControl
    {
        #region Members

        /// <summary>
        /// The version this item shows. UpdateControl and every click handler dereference it, and
        /// the parameterless constructor leaves it and the list null without calling UpdateControl.
        /// </summary>
        private ScannerPlugInVersion _PluginVersionObject;
        /// <summary>
        /// The sibling versions in key order. UpdateControl uses First() as the lowest-key entry,
        /// and the update logic counts its unavailable entries.
        /// </summary>
        private SortedDictionary<string, ScannerPlugInVersion> _scannerPluginVersionList;
            
        #endregion

        #region Constructors
        public PluginVersionItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The fields are set before InitializeComponent, and UpdateControl runs after it because
        /// it needs both the fields and the named elements.
        /// </summary>
        public PluginVersionItem(ScannerPlugInVersion pluginVersion, SortedDictionary<string, ScannerPlugInVersion> scannerPluginVersionList)
        {
            _PluginVersionObject = pluginVersion;
            _scannerPluginVersionList = scannerPluginVersionList;
            InitializeComponent();
            this.UpdateControl();
        }        
        #endregion

        #region Properties
        /// <summary>
        /// Setting this does not rerun UpdateControl, so the display keeps the constructor's
        /// version.
        /// </summary>
        public ScannerPlugInVersion PluginVersionObject
        {
            get { return (_PluginVersionObject); }
            set {_PluginVersionObject = value; }
        }
        #endregion

        #region Delegates
        public delegate void PluginSelectedDelegate(ScannerPlugInVersion SelectedItem);
        #endregion

        #region Public Events
        /// <summary>
        /// Raised only by btnPluginVersion_Click, only for an available version, and only if no
        /// info dialog cancelled it.
        /// </summary>
        public event PluginSelectedDelegate PluginSelected;
        #endregion

        #region Private Methods
        private void UpdateControl()
        {
            txtPluginVersion.Text = _PluginVersionObject.FirmwareDisplayName;

            // The tooltip is added only when the text is cut off, measured with the main window's
            // font family. MainWindowObject must be a Window, or the as-cast yields null and
            // reading FontFamily throws.
            if (UIUtility.IsTextTrimmed(txtPluginVersion, 
                            (ApplicationManager.GetManager().MainWindowObject as Window).FontFamily))
            {
                btnPluginVersion.ToolTip = _PluginVersionObject.FirmwareDisplayName;
            }

            if (_PluginVersionObject.IsAvailable == false)
            {
                btnPluginVersion.BorderBrush = Brushes.Red;
                btnPluginVersion.IsEnabled = false;
                btnPluginVersion.Visibility = System.Windows.Visibility.Collapsed;
                btnCheckForPluginVersionUpdates.Visibility = System.Windows.Visibility.Collapsed;
                // Collapsing the buttons and setting Height to 0 make an unavailable version take
                // no room in the list. The next check still runs, so it can make the update button
                // visible again.
                this.Height = 0;
            }

            // Example: list {"A": v1 available, "B": v2 unavailable}. For v1 there is one
            // unavailable entry and First() is v1, so the arrow shows. For v2, First() is v1, so
            // the arrow shows only if v2 is latest and not connected.
            if ((_PluginVersionObject.IsLatest == true && _PluginVersionObject.IsConnected == false)
                   || (_scannerPluginVersionList.Where(s => s.Value.IsAvailable == false).Count() > 0
                        && _scannerPluginVersionList.First().Value == _PluginVersionObject))
            {
                pthUpArrow.Visibility = System.Windows.Visibility.Visible;
                btnCheckForPluginVersionUpdates.Visibility = System.Windows.Visibility.Visible;
            }

            //Added for UIA
            try
            {                
                // The automation name comes from FullName, with hyphens and spaces turned into
                // underscores and the result upper-cased; "ab-1 x" becomes
                // "btnplgnvrsnCtrl_AB_1_X". A null FullName or a name WPF rejects lands in the
                // catch, which appends a random number from 1000 to 9998 because the upper bound
                // of Next is exclusive.
                ucPluginVersionItem.btnPluginVersion.Name = "btnplgnvrsnCtrl_" + _PluginVersionObject.FullName.Replace("-", "_").Replace(" ", "_").ToUpper();
            }
            catch
            {
                ucPluginVersionItem.btnPluginVersion.Name = "btnplgnvrsnCtrl_EX" + new Random().Next(1000, 9999);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// This uses the same test as UpdateControl without the first-entry part. Only when the
        /// user answers OK in UPDATE_PLUGINS_INFO does it start the update check and raise the
        /// routed action; any other answer does nothing.
        /// </summary>
        private void btnCheckForPluginVersionUpdates_Click(object sender, RoutedEventArgs e)
        {
            if ((_PluginVersionObject.IsLatest == true && _PluginVersionObject.IsConnected == false)
                   || (_scannerPluginVersionList.Where(s => s.Value.IsAvailable == false).Count() > 0))
            {
                MessageDialog messageDialog = new MessageDialog();
                messageDialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.UPDATE_PLUGINS_INFO,_scannerPluginVersionList);
                messageDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                messageDialog.ShowDialog();

                if (messageDialog.ActionType == GlobalEnumerations.MessageActionType.OK)
                {
                    CheckForUpdates();
                    this.RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CHECK_FOR_UPDATES_CLICK);
                }
            }
        }
        /// <summary>
        /// The scope follows the unavailable count: more than one gives ALL_PLUGIN_VERSIONS with
        /// this version and its Family as the model; exactly one gives that version with
        /// PLUGINVERSION_ONLY; none gives this version with PLUGINVERSION_ONLY. Example: three
        /// versions with two unavailable leads to ALL_PLUGIN_VERSIONS. The request is prepared
        /// before the C4U check.
        /// </summary>
        private void CheckForUpdates()
        {
            ConfigPopupDialog ftud = new ConfigPopupDialog();
            CheckForUpdatesInfo cfuinfo = new CheckForUpdatesInfo();
            ApplicationManager managerSingleton = ApplicationManager.GetManager();

            if (_scannerPluginVersionList.Where(s => s.Value.IsAvailable == false).Count() > 1)
            {
                cfuinfo.PluginVersion = _PluginVersionObject;
                cfuinfo.Model = _PluginVersionObject.Family;
                cfuinfo.UpdateType = GlobalEnumerations.CheckForUpdatesType.ALL_PLUGIN_VERSIONS;
            }
            else if (_scannerPluginVersionList.Where(s => s.Value.IsAvailable == false).Count() == 1)
            {
                // With exactly one unavailable version, First(predicate) finds it whatever its
                // position in key order.
                cfuinfo.PluginVersion = _scannerPluginVersionList.Values.First(s => s.IsAvailable == false);
                cfuinfo.UpdateType = GlobalEnumerations.CheckForUpdatesType.PLUGINVERSION_ONLY;
            }
            else
            {
                cfuinfo.PluginVersion = _PluginVersionObject;
                cfuinfo.UpdateType = GlobalEnumerations.CheckForUpdatesType.PLUGINVERSION_ONLY;
            }

            // Check If C4U is already running
            // If Scanner is already being Loaded through C4U dialog, Skip this Event.
            if (managerSingleton.IsC4URunning == true)
            {
                MessageDialog messageDialog = new MessageDialog();
                messageDialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.C4U_ALREADY_RUNNING_WARNING);
                messageDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                messageDialog.ShowDialog();
                return;
            }

            ftud.SetDialogDisplayType(GlobalEnumerations.LoadDialogType.CHECK_FOR_UPDATES, cfuinfo);

            ftud.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            ftud.ShowDialog();
        }

        /// <summary>
        /// Unavailable versions ignore clicks. A latest but not connected version first shows an
        /// info dialog, and the answers UPGRADE_LATEST and USE_CURRENT_VERSION stop the selection;
        /// any other answer goes on to raise PluginSelected.
        /// </summary>
        private void btnPluginVersion_Click(object sender, RoutedEventArgs e)
        {
            if (_PluginVersionObject.IsAvailable == true)
            {
                if ((_PluginVersionObject.IsLatest == true && _PluginVersionObject.IsConnected == false))
                {
                    MessageDialog messageDialog = new MessageDialog();

                    // A null scanner, or one without MDF support, falls to the else branch and its
                    // USE_FIRST_PLUGIN_INFO_DIALOG.
                    Scanner scrObj = ApplicationManager.GetManager().GetScanner(_PluginVersionObject);
                    if (scrObj != null && scrObj.IsMDFSupported == true)//DCF0038991
                    {
                        if (IsMulticodeProgrammed(scrObj) == true)
                        {
                            messageDialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.USE_MULTICODE_PLUGIN_INFO_DIALOG, _PluginVersionObject);

                            messageDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                            messageDialog.ShowDialog();

                            if (messageDialog.ActionType == GlobalEnumerations.MessageActionType.UPGRADE_LATEST ||
                                messageDialog.ActionType == GlobalEnumerations.MessageActionType.USE_CURRENT_VERSION)
                                return;
                        }
                        else
                        {
                            messageDialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.USE_FIRST_PLUGIN_INFO_DIALOG, _PluginVersionObject);

                            messageDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                            messageDialog.ShowDialog();

                            if (messageDialog.ActionType == GlobalEnumerations.MessageActionType.UPGRADE_LATEST ||
                                messageDialog.ActionType == GlobalEnumerations.MessageActionType.USE_CURRENT_VERSION)
                                return;
                        }
                    }
                    else
                    {
                        messageDialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.USE_FIRST_PLUGIN_INFO_DIALOG, _PluginVersionObject);

                        messageDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                        messageDialog.ShowDialog();

                        if (messageDialog.ActionType == GlobalEnumerations.MessageActionType.UPGRADE_LATEST ||
                            messageDialog.ActionType == GlobalEnumerations.MessageActionType.USE_CURRENT_VERSION)
                            return;
                    }
                }

                // Copying the event into a local before the null check means the invoked delegate
                // is the same one that was checked.
                PluginSelectedDelegate handler = PluginSelected;
                if (handler != null)
                {
                    // Invoke the delegate
                    handler(_PluginVersionObject);
                }
            }
        }

        /// <summary>
        /// This method is used to determine if the current scanner was programmed with multicode plugin or not.
        /// </summary>
        private bool IsMulticodeProgrammed(Scanner scnObj)
        {
            // Returns true only when raw parameter "834" exists and its current value does not
            // start with "0x00 " including the trailing space. A null scanner or a missing key
            // gives false, and a value that is exactly "0x00" gives true.
            if (scnObj != null
                && scnObj.RawParameterDictionary.ContainsKey("834"))
            {
                if (scnObj.RawParameterDictionary["834"].CurrentValue.Value.StartsWith("0x00 "))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// This is raised after the update check on the OK path, carrying the action in
        /// ConfigMenuAction with the shared NGActionRoutedEvent.
        /// </summary>
        private void RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions GlobalAction)
        {
            NGSolutionGlobals.NGGlobalActionsRoutedEventArgs args = new NGSolutionGlobals.NGGlobalActionsRoutedEventArgs();
            args.ConfigMenuAction = GlobalAction;
            args.RoutedEvent = NGGlobalActionsRoutedEvents.NGActionRoutedEvent;
            this.RaiseEvent(args);
        }
        #endregion

    }
}
