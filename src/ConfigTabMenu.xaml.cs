/*
 * Code-behind for a menu bar that shows or hides menu groups and items according to a CurrentView
 * dependency property. A property-changed callback sets the visibility, and the constructor also
 * calls it directly so the default view takes effect. Most menu clicks become application-wide
 * actions: the control raises a routed event whose arguments carry a GlobalActions value. The four
 * rule-library items raise plain .NET events instead, and so does the preview mouse-down handler.
 * The DisableLoadToScanner setter writes the same item that a later CONFIG_DEF change resets, so
 * the order of calls matters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


using NGSolutionGlobals;
using System.ComponentModel;

namespace NGConfigTabContent
{
    /// <summary>
    /// Interaction logic for ConfigTabMenu.xaml
    /// </summary>
    public partial class ConfigTabMenu : UserControl
    {
    #region Properties 
        /// <summary>
        /// The switch below handles only four of these values by name; LEADING_SCREENS_USB and
        /// DISCOVERED_SCANNER_LIST fall to its default branch, which shows the back and refresh
        /// menus.
        /// </summary>
        public enum ViewState { LEADING_SCREENS, CONFIG_DEF, LEADING_SCREENS_USB, ADF_FORMATTING_LIBRARY, DISCOVERED_SCANNER_LIST, LEADING_SCREENS_NO_PLUGINS}

        /// <summary>
        /// Defaults to LEADING_SCREENS; the constructor applies it, since the callback runs only on
        /// a change.
        /// </summary>
        public static readonly DependencyProperty CurrentViewProperty =
            DependencyProperty.Register("CurrentView", typeof(ViewState), typeof(ConfigTabMenu),
                new FrameworkPropertyMetadata(ViewState.LEADING_SCREENS,
                                              FrameworkPropertyMetadataOptions.None,
                                              new PropertyChangedCallback(CurrentViewPropertyChanged)));

        public ViewState CurrentView
        {
            get { return (ViewState)GetValue(CurrentViewProperty); }
            set { SetValue(CurrentViewProperty, value); }
        }

        /// <summary>
        /// Reads mnu.CurrentView instead of e.NewValue, so the constructor can pass empty event
        /// args and still get the right result. Non-ConfigTabMenu senders are ignored.
        /// </summary>
        private static void CurrentViewPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            ConfigTabMenu mnu = depObj as ConfigTabMenu;
            if (mnu == null) return;

            switch (mnu.CurrentView)
            {
                case ViewState.CONFIG_DEF:
                    mnu.gdBackMenu.Visibility = Visibility.Collapsed;
                    mnu.gdRefreshMenu.Visibility = Visibility.Collapsed;
                    mnu.gdConfigMenu.Visibility = Visibility.Visible;
                    mnu.mniConfigSaveToPC.Visibility = mnu.mniConfigGenerateBC.Visibility = mnu.mniPrintExportParameterReport.Visibility = Visibility.Visible;
                    mnu.mniConfigLoad2Scanner.Visibility = mnu.mniEmailBarcode.Visibility = Visibility.Visible;
                    mnu.mniNewRule.Visibility = mnu.mniImportRules.Visibility = mnu.mniExportLibrary.Visibility = mnu.mniRefreshLibrary.Visibility = Visibility.Collapsed;
                    break;

                // The two leading-screen states change only the three grids and leave each item's
                // visibility as the previous state set it.
                case ViewState.LEADING_SCREENS:
                    mnu.gdBackMenu.Visibility =  Visibility.Visible;
                    mnu.gdRefreshMenu.Visibility = Visibility.Collapsed;
                    mnu.gdConfigMenu.Visibility = Visibility.Collapsed;
                    break;
                case ViewState.LEADING_SCREENS_NO_PLUGINS:
                    mnu.gdBackMenu.Visibility = Visibility.Visible;
                    mnu.gdRefreshMenu.Visibility = Visibility.Collapsed;
                    mnu.gdConfigMenu.Visibility = Visibility.Collapsed;
                    break;

                // The mirror image of CONFIG_DEF: the configuration items are collapsed and the
                // four rule-library items are shown. Switching from CONFIG_DEF to this state
                // therefore hides Save to PC, Generate Barcode, Report, Load to Scanner and Email.
                case ViewState.ADF_FORMATTING_LIBRARY:
                    mnu.gdConfigMenu.Visibility = Visibility.Visible;
                    mnu.gdBackMenu.Visibility = Visibility.Collapsed;
                    mnu.gdRefreshMenu.Visibility = Visibility.Collapsed;
                    mnu.mniConfigSaveToPC.Visibility = Visibility.Collapsed;
                    mnu.mniConfigGenerateBC.Visibility = Visibility.Collapsed;
                    mnu.mniPrintExportParameterReport.Visibility = Visibility.Collapsed;
                    mnu.mniConfigLoad2Scanner.Visibility = Visibility.Collapsed;
                    mnu.mniEmailBarcode.Visibility = Visibility.Collapsed;
                    mnu.mniNewRule.Visibility = Visibility.Visible;
                    mnu.mniImportRules.Visibility = Visibility.Visible;
                    mnu.mniExportLibrary.Visibility = Visibility.Visible;
                    mnu.mniRefreshLibrary.Visibility = Visibility.Visible;
                    break;

                default:
                    mnu.gdBackMenu.Visibility = Visibility.Visible;
                    mnu.gdRefreshMenu.Visibility = Visibility.Visible;
                    mnu.gdConfigMenu.Visibility = Visibility.Collapsed;
                    break;
            }
        }
        /// <summary>
        /// Write-only. A later change of CurrentView to CONFIG_DEF sets this item back to Visible,
        /// so set this property after the view. For example, setting it to true and then switching
        /// to CONFIG_DEF leaves the item visible.
        /// </summary>
        public bool DisableLoadToScanner
        {
            set { mniConfigLoad2Scanner.Visibility = value ? Visibility.Collapsed : Visibility.Visible; }
        }

    #endregion

    #region Constructor
        public ConfigTabMenu()
        {
            InitializeComponent();
            // The callback runs here because the registered default never counts as a change.
            CurrentViewPropertyChanged(this, new DependencyPropertyChangedEventArgs());
        }
    #endregion

    #region Events

        /// <summary>
        /// Raised from the preview mouse-down handler with the clicked element, or null when the
        /// original source is not a Visual.
        /// </summary>
        public delegate void ControlMouseDownDelegate(Visual vis);
        public event ControlMouseDownDelegate ControlMouseDown;

        /// <summary>
        /// The rule-library events below are raised only when they have subscribers; a click with
        /// none attached does nothing.
        /// </summary>
        public delegate void CreateNewRuleDelegate();

        public delegate void ImportRulesDelegate(); 
        public event ImportRulesDelegate ImportRules;

        public delegate void ExportLibraryDelegate(); 
        public event ExportLibraryDelegate ExportLibrary;

        public delegate void RefreshLibraryDelegate();
        public event RefreshLibraryDelegate RefreshLibrary;

        public event CreateNewRuleDelegate CreateNewRule;

    #endregion

    #region Event Handlers

        private void btnNewConfigBack_Click(object sender, RoutedEventArgs e)
        {
            // Puts the current help tab into its not-seen state before the cancel action is
            // broadcast, so the help state is already updated when handlers of the routed event
            // run.
            NGHelp.NGHelpProvider.SetTabScreenState(NGHelp.NGHelpProvider.CurrentTab, NGHelp.HelpScreenState.SCANNER_NOT_SEEN);
            this.RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.GlobalActionPluginCancel);
        }
        private void mnOpenConfiguration_Click(object sender, RoutedEventArgs e)
        {
           this.RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.GlobalActionOpenConfiguration);
        }

        private void mnViewLocalUSBScanners_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.GlobalActionViewUSBScanners);
        }
        private void mnQuitApplication_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.GlobalActionExitApplication);
        }

        private void mniNewRule_Click(object sender, RoutedEventArgs e)
        {
            if (CreateNewRule != null) CreateNewRule();
        }

        private void mniImportRules_Click(object sender, RoutedEventArgs e)
        {
            if (ImportRules != null) ImportRules();
        }

        private void mniExportLibrary_Click(object sender, RoutedEventArgs e)
        {
            if (ExportLibrary != null) ExportLibrary();
        }

        private void mniRefreshLibrary_Click(object sender, RoutedEventArgs e)
        {
            if (RefreshLibrary != null) RefreshLibrary();
        }

        private void mnuNewSMSPackage_Click(object sender, RoutedEventArgs e)
        {
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.GlobalActionNewSMSPackage);
        }
        private void mnuOpenSMSPackage_Click(object sender, RoutedEventArgs e)
        {
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.GlobalActionOpenSMSPackage);
        }

        private void mniHowToVideos_Click(object sender, RoutedEventArgs e)
        {
            showWebPage("http://www.scanner-videos.example/ScannerHowToVideos");
        }

         /// <summary>
         /// UseShellExecute is set to true so that the shell opens the URL with its registered
         /// handler rather than treating it as an executable path.
         /// </summary>
         private void showWebPage(string URL)
        {
              try
              {
                  System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(URL) { UseShellExecute = true });
              }
              catch (System.ComponentModel.Win32Exception noBrowser)
              {
                  // A Win32Exception shows a message only for this one error code; with any other
                  // code the click produces no feedback.
                  if (noBrowser.ErrorCode == -2147467259)
                      System.Windows.MessageBox.Show(noBrowser.Message);
              }
              catch (System.Exception other)
              {
                 // Any non-Win32 failure, such as an invalid argument, is shown to the user
                 // instead of propagating out of the click handler.
                 System.Windows.MessageBox.Show(other.Message);
              }
        }


        private void mnOpenStatsFile_Click(object sender, RoutedEventArgs e)
        {
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.GlobalActionOpenStatistics);
        }
        private void mnuOpenStatistics_Click(object sender, RoutedEventArgs e)
        {
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.GlobalActionShowFormStatistics);
        }

        private void mniConfigSaveToPC_Click(object sender, RoutedEventArgs e)
        {
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.GlobalActionConfigSave2PC);
        }
        private void mniConfigLoad2Scanner_Click(object sender, RoutedEventArgs e)
        {
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.GlobalActionConfigSave2Device);
        }
        private void mniConfigGenerateBC_Click(object sender, RoutedEventArgs e)
        {
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.GlobalActionConfigGenerateBarcode);
        }
        private void mniEmailBarcode_Click(object sender, RoutedEventArgs e)
        {
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.GlobalActionConfigEmailParameterBarcode);
        }
        private void mniPrintExportParameterReport_Click(object sender, RoutedEventArgs e)
        {
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.GlobalActionConfigPrintExportParameterReport);
        }
        private void mniConfigActionsClose_Click(object sender, RoutedEventArgs e)
        {
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.GlobalActionCloseRTFViewer);
        }

    #endregion

    #region Helper Methods
        private void mniRefreshList_Click(object sender, RoutedEventArgs e)
        {
            // Disabled before the action is raised so a second click cannot queue another refresh.
            // Nothing in this class enables it again.
            mniRefreshList.IsEnabled = false;
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.GlobalActionRefreshPluginList);
        }
        
        /// <summary>
        /// All menu actions go through this helper. It packs the action into
        /// NGGlobalActionsRoutedEventArgs and raises NGActionRoutedEvent from this control. The
        /// RoutedEvent must be assigned before RaiseEvent, which rejects args without one.
        /// </summary>
        private void RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions globalAction)
        {
            NGGlobalActionsRoutedEventArgs routedArgs = new NGGlobalActionsRoutedEventArgs();
            routedArgs.ConfigMenuAction = globalAction;
            routedArgs.RoutedEvent = NGGlobalActionsRoutedEvents.NGActionRoutedEvent;
            this.RaiseEvent(routedArgs);
        }
        private void mniActions_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Takes keyboard focus before notifying subscribers, so handlers see this control as
            // focused when they run.
            this.Focus();
            Visual vis = e.OriginalSource as Visual;
            if (ControlMouseDown != null)
                ControlMouseDown(vis);
        }
    #endregion
    }


}
