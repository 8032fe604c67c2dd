/*
 * A WPF user control that shows a scanner plugin's picture with a button that checks for
 * application updates. The constructor stores the plugin and then loads its picture into
 * imgPictureNoPlugin. A click runs CheckForUpdates, which opens a modal dialog with the
 * APPLICATION_ONLY update type or, when C4U is already running, only a warning. No routed action
 * event is raised on click.
 */
using System;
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
    /// Interaction logic for NoPluginErrorButtonLS2208.xaml
    /// </summary>
    public partial class NoPluginErrorButtonLS2208 : UserControl
    {
        #region Members
        /// <summary>
        /// This must be non-null when the constructor runs, because InitializeErrorButton
        /// dereferences it with no null check.
        /// </summary>
        private ScannerPlugIn _CurrentPlugin;
        #endregion

        #region Constructors
        /// <summary>
        /// The only constructor: InitializeComponent runs first so imgPictureNoPlugin exists before
        /// InitializeErrorButton sets its source.
        /// </summary>
        public NoPluginErrorButtonLS2208(ScannerPlugIn plugin)
        {
            InitializeComponent();
            _CurrentPlugin = plugin;
            InitializeErrorButton();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Assigning a new plugin does not reload the picture, which is loaded only by the
        /// constructor.
        /// </summary>
        public ScannerPlugIn CurrentPlugin
        {
            get { return (_CurrentPlugin); }
            set { _CurrentPlugin = value; }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// The request sets only UpdateType APPLICATION_ONLY and carries no plugin version, so the
        /// dialog is not tied to this plugin.
        /// </summary>
        private void CheckForUpdates()
        {
            ConfigPopupDialog ftud = new ConfigPopupDialog();
            CheckForUpdatesInfo cfuinfo = new CheckForUpdatesInfo();
            ApplicationManager managerSingleton = ApplicationManager.GetManager();

            cfuinfo.UpdateType = GlobalEnumerations.CheckForUpdatesType.APPLICATION_ONLY;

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

        private void InitializeErrorButton()
        {
            System.Windows.Media.Imaging.BitmapImage picture = new System.Windows.Media.Imaging.BitmapImage();

            picture.BeginInit();

            // Picture must hold an absolute URI string, or new Uri throws UriFormatException.
            // UriSource is set between BeginInit and EndInit as BitmapImage requires.
            picture.UriSource = new Uri(_CurrentPlugin.Picture);
            picture.EndInit();
            imgPictureNoPlugin.Source = picture;
        }

        #endregion

        #region Events
        /// <summary>
        /// Only the dialog flow runs here, and nothing is reported to ancestors through the routed
        /// event.
        /// </summary>
        private void btnPluginCheckForUpdates_Click(object sender, RoutedEventArgs e)
        {
            this.CheckForUpdates();
        }

        /// <summary>
        /// The action is wrapped in args carrying the shared NGActionRoutedEvent and raised from
        /// this control.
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
