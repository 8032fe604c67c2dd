/*
 * A WPF user control that shows one scanner plugin's picture, full name, description tooltip and
 * first firmware display name, with a button that checks for updates to that plugin. The plugin is
 * stored in _CurrentPlugin by the constructor before InitializeErrorButton fills the named XAML
 * elements from it. A click runs CheckForUpdates, which opens a modal update dialog or, if C4U is
 * already running, only a warning. The click then raises the shared NGActionRoutedEvent with
 * CHECK_FOR_UPDATES_CLICK in either case.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

using NGSolutionGlobals;
using NGScannerCommunication;
using NGDialogs;
using NGApplicationManager;

namespace NGConfigTabContent
{
    /// <summary>
    /// Interaction logic for NoPluginErrorButton.xaml
    /// </summary>
    public partial class NoPluginErrorButton : UserControl
    {
        #region Members
        /// <summary>
        /// Plugin shown on this button; every method here reads its fields, so it must be set
        /// before InitializeErrorButton runs, which fills nothing without it.
        /// </summary>
        private ScannerPlugIn _CurrentPlugin;
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves _CurrentPlugin null, so InitializeErrorButton fills nothing.
        /// </summary>
        public NoPluginErrorButton()
        {
            InitializeComponent();
            InitializeErrorButton();
        }

        /// <summary>
        /// InitializeComponent must come first so imgPicture, tbkHeader and tbkFirmwareVersion
        /// exist before InitializeErrorButton writes to them.
        /// </summary>
        public NoPluginErrorButton(ScannerPlugIn plugin)
        {
            InitializeComponent();
            _CurrentPlugin = plugin;
            InitializeErrorButton();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter only replaces the field and does not call InitializeErrorButton, so the
        /// picture and texts keep showing the plugin given to the constructor.
        /// </summary>
        public ScannerPlugIn CurrentPlugin
        {
            get { return (_CurrentPlugin); }
            set { _CurrentPlugin = value; }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// The update request is built before the C4U check, so it is prepared even when only the
        /// warning is shown. When LatestPlugIn is null, the plugin's version list must not be
        /// empty, because Enumerable.Last throws InvalidOperationException on an empty sequence.
        /// </summary>
        private void CheckForUpdates()
        {
            ConfigPopupDialog ftud = new ConfigPopupDialog();
            CheckForUpdatesInfo cfuinfo = new CheckForUpdatesInfo();
            ApplicationManager managerSingleton = ApplicationManager.GetManager();

            cfuinfo.UpdateType = GlobalEnumerations.CheckForUpdatesType.PLUGINVERSION_ONLY;
            // Only the newest version of this plugin is offered, matching the PLUGINVERSION_ONLY
            // type; with none installed, the newest known one.
            cfuinfo.PluginVersion = _CurrentPlugin.LatestPlugIn ?? System.Linq.Enumerable.Last(_CurrentPlugin.ScannerPlugInVersionList.Values);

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

            // ShowDialog is modal, so the click handler's routed event is raised only after this
            // dialog closes.
            ftud.SetDialogDisplayType(GlobalEnumerations.LoadDialogType.CHECK_FOR_UPDATES, cfuinfo);
            ftud.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            ftud.ShowDialog();

        }

        private void InitializeErrorButton()
        {
            if (_CurrentPlugin == null)
                return;
            System.Windows.Media.Imaging.BitmapImage picture = new System.Windows.Media.Imaging.BitmapImage();

            // UriSource can only be set between BeginInit and EndInit; the image is loaded at
            // EndInit. new Uri(string) needs an absolute URI in Picture, or it throws
            // UriFormatException.
            picture.BeginInit();

            picture.UriSource = new Uri(_CurrentPlugin.Picture);
            picture.EndInit();
            imgPicture.Source = picture;

            tbkHeader.Text = _CurrentPlugin.FullName;
            // A blank or whitespace-only description gives a null tooltip, so no empty tooltip
            // pops up.
            tbkHeader.ToolTip = ((_CurrentPlugin.Description.Trim() == "") ? (null) : (_CurrentPlugin.Description.Trim()));

            // Only the first entry in enumeration order is shown, and break ends the loop after
            // it. With an empty list, tbkFirmwareVersion keeps its XAML text.
            foreach (KeyValuePair<string, ScannerPlugInVersion> spiv in _CurrentPlugin.ScannerPlugInVersionList)
            {
                tbkFirmwareVersion.Text = spiv.Value.FirmwareDisplayName;
                break;
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// The routed event is raised even when CheckForUpdates returned early after the C4U
        /// warning.
        /// </summary>
        private void btnPluginCheckForUpdates_Click(object sender, RoutedEventArgs e)
        {
            this.CheckForUpdates();
            this.RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CHECK_FOR_UPDATES_CLICK);


        }
        
        /// <summary>
        /// The chosen action goes into ConfigMenuAction, and the args carry the shared
        /// NGActionRoutedEvent, so listeners registered for that event receive it from this
        /// control.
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
