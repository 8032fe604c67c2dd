/*
 * Runs one configuration tab as a WPF user control. It steps the user through a chain of screens:
 * start, scanner family, plug-in or connected-scanner list, configuration summary and modify. It
 * also holds the scanner object being edited and reacts to menu actions that bubble up from child
 * controls. Every screen is a child of one grid. Setting CurrentView calls ShowTabItemContent,
 * which either builds the screen or reveals an existing one, and LoadedScreens records which
 * screen types are already in the grid. The LoadDOM overloads fill DOMScannerObj from a plug-in, a
 * file, an existing object, a USB scanner or a serial scanner, then switch to the summary. Most
 * menu actions arrive through OnConfigMenuItemSelected, which keeps the _IsSaved flag that
 * CloseConfigurationTab reads before it raises the close request.
 */
namespace NGConfigTabContent
{
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Resources;
    using NGApplicationManager;
    using NGDialogs;
    using NGHelp;
    using NGSolutionGlobals;
    using static NGSolutionGlobals.GlobalEnumerations;
    using NGScannerCommunication;
    using NGConfigTabContent.Properties;
    
    public partial class TabConfig : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The plug-in version the scanner object is built from. It is set from the chosen list
        /// entry, or from DOMScannerObj.Plugin after a successful load, and is handed by reference
        /// to the ConfigStart and Configuration constructors.
        /// </summary>
        public ScannerPlugInVersion DOMPlugin;

        /// <summary>
        /// The scanner object being edited. Each LoadDOM overload replaces it. Most menu actions
        /// and both change-request handlers first check that it is non-null, in the Valid state and
        /// has at least one parameter.
        /// </summary>
        public Scanner DOMScannerObj;

        /// <summary>
        /// Set to the device by LoadDOM(RSMScanner) and cleared to null by the Scanner and
        /// file-path overloads. It is passed to the info dialog and by reference to the modify
        /// screen.
        /// </summary>
        public RSMScanner ConnectedScanner;

        /// <summary>
        /// Only ever holds ApplicationManager.GetManager(); each LoadDOM overload assigns it again
        /// before fetching the scanner object.
        /// </summary>
        public ApplicationManager DOMConfig;

        /// <summary>
        /// Model name of the connected USB scanner, taken from the device in LoadDOM(RSMScanner).
        /// If it is still empty when barcodes are e-mailed, EmailBarCodes fills it with the scanner
        /// object's Family.
        /// </summary>
        private string ConnectedScannerModelName = "";

        /// <summary>
        /// Each screen field holds the control that is currently a child of
        /// grdConfigUserController, or null once that child has been removed from the grid.
        /// </summary>
        private SelectFamily SelectFamilyScreen;

        private SelectPlugin SelectPluginScreen;

        private ConfigStart ConfigSummaryScreen;

        private Configuration ConfigModifyContentScreen;

        /// <summary>
        /// Modal dialog shown while the USB list refreshes. IsWaitDialogActive lets the refresh
        /// thread close the dialog only once, and only while it is still marked open.
        /// </summary>
        private WaitAnimationDialog waitDialog;
        private bool IsWaitDialogActive;

        /// <summary>
        /// Backing field for CurrentView. It is written only through the property, whose setter
        /// also redraws the tab.
        /// </summary>
        private ScreenType _CurrentView;

        /// <summary>
        /// Carries the saved state across a load-to-scanner: either the state before the load or
        /// the result of the save the user was prompted for. The saved flag is then restored from
        /// it.
        /// </summary>
        private bool _isConfigSavedEarlier;

        /// <summary>
        /// Bare configuration name, with no folder or extension. LoadDOM() copies it into the
        /// scanner object's ConfigName, and SaveConfiguration rebuilds it from the scanner's file
        /// name or config name.
        /// </summary>
        private string _ConfigFileName = string.Empty;

        /// <summary>
        /// Starts true so that a tab with no edits closes without a prompt. Parameter, tree and
        /// parsing-default changes set it to false; a successful save sets it back to true.
        /// </summary>
        private bool _IsSaved = true;

        private bool _IsLoadedFromScanner = false;

        /// <summary>
        /// Selects the item the modify screen opens on. The change-request handlers overwrite it
        /// from their event args before switching to ConfigModify.
        /// </summary>
        private ConfigurationGenericActions _ConfigModifyView = (ConfigurationGenericActions)99;

        /// <summary>
        /// Read by ShowModifyConfigurationView. The change-request handlers set MODIFY and the
        /// wizard-start handler sets WIZARD; MODIFY makes the modify screen open on
        /// ConfigModifyView, and WIZARD makes it open on WIZARD_START.
        /// </summary>
        private ConfigWizardMode _CurrentWizardMode = NGSolutionGlobals.GlobalEnumerations.ConfigWizardMode.MODIFY;

        /// <summary>
        /// Null until a family is picked on the family screen. Back from the summary uses null to
        /// choose the start screen instead of the plug-in list.
        /// </summary>
        private ScannerFamily _CurrentFamily;

        private ScannerModel _CurrentModel;

        /// <summary>
        /// Identifies this tab. It is the source of every close request and is sent with each
        /// configuration-name update.
        /// </summary>
        private Guid _tabGUID = Guid.Empty;

        /// <summary>
        /// Bubbling routed event, so an ancestor element can handle TabCloseRequested for any tab
        /// below it. The RoutedEventArgs are built with the tab GUID as their Source.
        /// </summary>
        public static readonly RoutedEvent TabCloseRequestedEvent = EventManager.RegisterRoutedEvent("TabCloseRequested", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TabConfig));

        /// <summary>
        /// Screen types that currently have a control in the grid. The Show methods check it to
        /// choose between adding a new child and revealing one with ShuffleScreens.
        /// </summary>
        List<ScreenType> LoadedScreens = new List<ScreenType>();
        /// <summary>
        /// One worker shared by the USB list refresh and the connected-plug-in screen. Its handlers
        /// are added before each run and removed again when the run completes.
        /// </summary>
        System.ComponentModel.BackgroundWorker WaitDialogWorker = new System.ComponentModel.BackgroundWorker();

        public delegate void UpdateConfigurationNameDelegate(Guid GUID, string name);
        public delegate void RefreshRecentFileDelegate();

        /// <summary>
        /// InitializeComponent must run first so the named child controls exist before
        /// GenerateEventHandlers subscribes to their events.
        /// </summary>
        public TabConfig()
        {
            this.InitializeComponent();
            this.GenerateEventHandlers();
        }

        /// <summary>
        /// When there is no scanner object, the menu items keep their current state. Barcode
        /// generation is enabled if at least one programming barcode type is supported. The e-mail
        /// item also needs 2D barcode support and otherwise is disabled with a tooltip. With no
        /// supported types, both items are disabled.
        /// </summary>
        private void EnablePrintAndEmailBarcodeMenuItem()
        {
            try
            {
                if (DOMScannerObj != null)
                {
                    if (DOMScannerObj.SupportedProgrammingBarcodeTypes.Count > 0)
                    {
                        // Enable Generate programming barcodes menu option
                        ucConfigTabMenu.mniConfigGenerateBC.IsEnabled = true;

                        // Enable Email 2-D Barcode menu option

                        if (ApplicationManager.GetManager().Is2DBarcodeTypeSupported(DOMScannerObj))
                        {
                            this.ucConfigTabMenu.mniEmailBarcode.IsEnabled = true;
                            this.ucConfigTabMenu.mniEmailBarcode.ToolTip = null;
                        }
                        else
                        {
                            this.ucConfigTabMenu.mniEmailBarcode.IsEnabled = false;
                            this.ucConfigTabMenu.mniEmailBarcode.ToolTip = "Not supported on 1D Laser or Linear Imager scanners.";
                        }
                    }
                    else
                    {
                        this.ucConfigTabMenu.mniEmailBarcode.IsEnabled = false;
                        this.ucConfigTabMenu.mniEmailBarcode.ToolTip = null;
                        this.ucConfigTabMenu.mniConfigGenerateBC.IsEnabled = false;
                    } 
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Subscribes to the Loaded event, the start-screen selection events and menu mouse-downs.
        /// It also adds class-level handlers for four routed events, which may bubble up from any
        /// child screen.
        /// </summary>
        private void GenerateEventHandlers()
        {
            this.Loaded += this.TabConfig_Loaded;

            this.ucSelectPluginContent.SelectScannerNOTConnected += this.ucSelectPluginContent_SelectScannerNOTConnected;
            this.ucSelectPluginContent.SelectScannerUSBConnected += this.ucSelectPluginContent_SelectScannerUSBConnected;
            this.ucSelectPluginContent.SelectScannerSPCI += this.ucSelectPluginContent_SelectScannerSPCI;
            this.ucConfigTabMenu.ControlMouseDown += this.ucConfigTabMenu_ControlMouseDown;
            
            
            // Because the handler is attached to this control, it also receives action events
            // raised by RaiseNGActionRoutedEvent on this same element, such as the save that
            // ShowSaveMDFConfigMsg triggers.
            AddHandler(NGGlobalActionsRoutedEvents.NGActionRoutedEvent, new RoutedEventHandler(this.OnConfigMenuItemSelected));
            AddHandler(NGConfigScannerParameterPanel.ChangeDynamicItemSelectedEvent, new RoutedEventHandler(this.OnConfigDynamicItemChangeRequest));
            AddHandler(ConfigStartContentItem.ChangeItemSelectedEvent, new RoutedEventHandler(this.OnConfigItemChangeRequest));
            AddHandler(ConfigStart.ConfigWizardStartEvent, new RoutedEventHandler(this.OnConfigWizardStart));
        }


        /// <summary>
        /// Displays the application error.
        /// </summary>
        public void ShowApplicationError()
        {
            // Modal error box owned by the main window; the call blocks until the user closes it.
            MessageDialog d = new MessageDialog();
            d.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.APPLICATIONERROR, null);
            d.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            d.ShowDialog();
        }

        /// <summary>
        /// Same pattern as the application error, but with the file-corruption message.
        /// TempPlugin_PluginSelected shows it when loading the chosen plug-in throws.
        /// </summary>
        public void ShowApplicationFileCorruption()
        {
            MessageDialog d = new MessageDialog();
            d.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.FILE_CORRUPT, null);
            d.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            d.ShowDialog();
        }

        /// <summary>
        /// Menu name carried by a dynamic change request. ShowModifyConfigurationView passes it to
        /// the modify screen only for DYNAMIC_WIZARD_PAGE_MODIFY.
        /// </summary>
        public string SelectedMenuTitle
        {
            get { return _SelectedMenuTitle; }
            set { _SelectedMenuTitle = value; }
        }

        private string _SelectedMenuTitle = "";

        /// <summary>
        /// The accessors attach handlers to the routed-event system on this element, not to a
        /// delegate field, so raising TabCloseRequestedEvent reaches them as well as handlers
        /// further up the tree.
        /// </summary>
        public event RoutedEventHandler TabCloseRequested
        {
            add
            {
                this.AddHandler(TabCloseRequestedEvent, value);
            }
            remove
            {
                this.RemoveHandler(TabCloseRequestedEvent, value);
            }
        }

        /// <summary>
        /// Raised with the tab GUID and the scanner's ConfigName so the host can relabel this tab.
        /// UpdateConfigurationTabHeader invokes it only when a handler is attached.
        /// </summary>
        public event UpdateConfigurationNameDelegate UpdateConfigurationName;

        /// <summary>
        /// Invoked after SaveConfiguration writes a file without error.
        /// </summary>
        public event RefreshRecentFileDelegate RefreshRecentFiles;

        /// <summary>
        /// Dispatches a bubbled action. Args of any other type are ignored. A failure in any case
        /// shows the application error and resets the cursor.
        /// </summary>
        private void OnConfigMenuItemSelected(object sender, RoutedEventArgs args)
        {
            NGGlobalActionsRoutedEventArgs ngargs = args as NGGlobalActionsRoutedEventArgs;

            if (ngargs != null)
            {
                GlobalEnumerations.GlobalActions ga = ngargs.ConfigMenuAction;
                string strParams = string.Empty;

                #region SANITY CHECK
                // Actions that read or write the configuration need a usable scanner object. If it
                // is null, not Valid, or has no parameters, only the error dialog is shown and the
                // action is dropped.
                if ((ga == GlobalEnumerations.GlobalActions.MENU_CONFIG_SAVE) ||
                    (ga == GlobalEnumerations.GlobalActions.MENU_CONFIG_SAVE_AS) ||
                    (ga == GlobalEnumerations.GlobalActions.MENU_CONFIG_EMAIL) ||
                    (ga == GlobalEnumerations.GlobalActions.MENU_CONFIG_SAVE_TO_SCANER) ||
                    (ga == GlobalEnumerations.GlobalActions.MENU_VIEW_GEN_PARAM_RPT) ||
                    (ga == GlobalEnumerations.GlobalActions.MENU_CONFIG_GENERATE_BARCODE) ||
                    (ga == GlobalEnumerations.GlobalActions.MENU_CONFIG_PRINT) ||
                    (ga == GlobalEnumerations.GlobalActions.MENU_VIEW_PARAM_RPT) ||
                    (ga == GlobalEnumerations.GlobalActions.MENU_PRINT_APPDEV_RPT))
                {
                    if (DOMScannerObj == null)
                    {
                        this.ShowApplicationError();
                        return;
                    }
                    else if (DOMScannerObj.State != ScannerObjectStates.Valid || DOMScannerObj.ScannerParameters.Count == 0)
                    {
                        this.ShowApplicationError();
                        return;
                    }    
                }
                #endregion

                try
                {
                    switch (ga)
                    {
                        case GlobalEnumerations.GlobalActions.MENU_CONFIG_BACK:
                            this.BackButton_Clicked();
                            break;

                        // Order matters: the name and notes are pushed into the scanner object
                        // before writing so the file contains them. ClearConfigurationStack then
                        // marks the tab saved only when SaveConfiguration returned true.
                        case GlobalEnumerations.GlobalActions.MENU_CONFIG_SAVE:
                            SaveNameAndNotes();
                            UpdateConfigurationTabHeader();
                            ClearConfigurationStack(this.SaveConfiguration(false));
                            break;

                        // Same steps as Save, except that the Save As file dialog is used.
                        case GlobalEnumerations.GlobalActions.MENU_CONFIG_SAVE_AS:
                            SaveNameAndNotes();
                            UpdateConfigurationTabHeader();
                            ClearConfigurationStack(this.SaveConfiguration(true));
                            break;

                        // The DSL-tab check, the optional save prompt and the saved-flag handling
                        // all live in ContinueLoadToScanner.
                        case GlobalEnumerations.GlobalActions.MENU_CONFIG_SAVE_TO_SCANER:
                            ContinueLoadToScanner();
                            break;

                        // Parsing-default changes only mark the tab unsaved; the summary is not
                        // refreshed.
                        case GlobalEnumerations.GlobalActions.INTERNAL_CONFIG_PARSING_DEFAULTS_CHANGED:
                            this._IsSaved = false;
                            break;

                        // Refreshes the summary and switches back to it without touching the saved
                        // flag.
                        case GlobalEnumerations.GlobalActions.INTERNAL_CONFIG_ITEM_CHANGED:
                            this.UpdateConfigurationSummary();
                            break;

                        // Marks the tab unsaved, then refreshes the summary, which also returns
                        // the view to the summary screen.
                        case GlobalEnumerations.GlobalActions.INTERNAL_CONFIG_PARAMETER_CHANGED:
                            this._IsSaved = false;
                            this.UpdateConfigurationSummary();
                            break;

                        // Marks the tab unsaved and updates the header, but keeps the current
                        // view.
                        case GlobalEnumerations.GlobalActions.INTERNAL_CONFIG_TREE_ITEM_CHANGED:
                            this._IsSaved = false;
                            this.UpdateConfigurationTabHeader();
                            break;

                        // Before the report opens, the name and notes are stored and the modified
                        // date is stamped if the tab is unsaved. Passing false to
                        // ClearConfigurationStack leaves the saved state as it is.
                        case GlobalEnumerations.GlobalActions.MENU_VIEW_GEN_PARAM_RPT:
                            SaveNameAndNotes();
                            UpdateConfigurationTabHeader();
                            UpdateConfigModifiedDate();
                            ConfigPopupDialog GPOP = new ConfigPopupDialog();
                            GPOP.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                            GPOP.SetReportDialogDisplayType(LoadDialogType.INFORMATION_REPORT, DOMScannerObj);
                            GPOP.ShowDialog();
                            ClearConfigurationStack(false);
                            break;

                        case GlobalEnumerations.GlobalActions.MENU_VIEW_PARAM_RPT:
                            SaveNameAndNotes();
                            UpdateConfigurationTabHeader();
                            UpdateConfigModifiedDate();
                            ConfigPopupDialog PPOP = new ConfigPopupDialog();
                            PPOP.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                            PPOP.SetReportDialogDisplayType(LoadDialogType.PARAMETER_REPORT, DOMScannerObj);
                            PPOP.ShowDialog();
                            ClearConfigurationStack(false);
                            break;

                        // The firmware report skips the name, notes and date steps and opens
                        // straight away.
                        case GlobalEnumerations.GlobalActions.MENU_PRINT_FIRMWARE_RPT:
                            ConfigPopupDialog FPOP = new ConfigPopupDialog();
                            FPOP.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                            FPOP.SetReportDialogDisplayType(LoadDialogType.FIRMWARE_REPORT, DOMScannerObj);
                            FPOP.ShowDialog();
                            ClearConfigurationStack(false);
                            break;

                        // Only scanners with 2D barcode support produce anything here; for others
                        // the action ends after the name and notes are stored.
                        case GlobalEnumerations.GlobalActions.MENU_CONFIG_GENERATE_BARCODE:
                            SaveNameAndNotes();
                            if (ApplicationManager.GetManager().Is2DBarcodeTypeSupported(DOMScannerObj))
                            {
                                // The wait cursor is set before a call that can take a while. It
                                // is put back when EmailBarCodes returns, or by the catch below
                                // when it throws.
                                Mouse.OverrideCursor = Cursors.Wait;
                                UpdateConfigModifiedDate();
                                EmailBarCodes();
                                Mouse.OverrideCursor = Cursors.Arrow;
                            }
                            break;

                        // E-mailing stamps the modified date first, so the sent configuration
                        // carries the current time when it has unsaved changes.
                        case GlobalEnumerations.GlobalActions.MENU_CONFIG_EMAIL:
                            SaveNameAndNotes();
                            UpdateConfigModifiedDate();
                            this.EmailConfiguration();
                            break;

                        // The refresh blocks behind a modal wait dialog. If the menu still shows
                        // the no-plug-ins state afterwards and the rebuilt list has entries, the
                        // connected-plug-in screen is shown.
                        case GlobalEnumerations.GlobalActions.MENU_CONFIG_SCANNER_REFRESH:
                            this.RefreshUSBConnectedList();
                            if (this.ucConfigTabMenu.CurrentView == ConfigTabMenu.ViewState.LEADING_SCREENS_NO_PLUGINS)
                                if (this.SelectPluginScreen.PluginCount > 0)
                                    this.CurrentView = ScreenType.SelectConnectedPlugin;
                            break;

                        case GlobalEnumerations.GlobalActions.MENU_CONFIG_SCANNER_MODEL_LIST:
                            this.ShowModelList();
                            break;

                        // Unlike the parameter reports, this path does not stamp the modified
                        // date.
                        case GlobalEnumerations.GlobalActions.MENU_PRINT_APPDEV_RPT:
                            SaveNameAndNotes();
                            UpdateConfigurationTabHeader();
                            ConfigPopupDialog APPDEVRPT = new ConfigPopupDialog();
                            APPDEVRPT.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                            APPDEVRPT.SetReportDialogDisplayType(LoadDialogType.APPDEVELOPER_REPORT, DOMScannerObj);
                            APPDEVRPT.ShowDialog();
                            ClearConfigurationStack(false);
                            break;

                        // Shows the load dialog for parsing defaults only. The saved flag and the
                        // configuration stack are not touched.
                        case GlobalEnumerations.GlobalActions.MENU_CONFIG_SAVE_TO_SCANER_PARSING_DEFAULTS:
                            ConfigPopupDialog DPOP = new ConfigPopupDialog();
                            DPOP.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                            DPOP.SetReportDialogDisplayType(LoadDialogType.SCANNERCONFIGURATION_LOAD_PARSING_DEFAULTS, DOMScannerObj);
                            DPOP.ShowDialog();
                            break;
                        // The last three cases each open a single dialog or report for the current
                        // scanner object.
                        case GlobalEnumerations.GlobalActions.INFOPOPUP:
                            ShowInfo();
                            break;
                        case GlobalEnumerations.GlobalActions.CABLE_LIMITATION_ERROR:
                            ShowCableLimitationError();
                            break;
                        case GlobalEnumerations.GlobalActions.APPDEVRPT:
                           this.ShowAppDeveloperReport();
                            break;

                    }
                }
                catch
                {
                    // A failure leaves the saved state as it was; the close path asks before
                    // closing unsaved data.
                    Mouse.OverrideCursor = Cursors.Arrow;
                    this.ShowApplicationError();
                }
            }
        }

        /// <summary>
        /// A mouse-down on the tab menu collapses the modify screen's search bar, if a modify
        /// screen exists.
        /// </summary>
        private void ucConfigTabMenu_ControlMouseDown(Visual vis)
        {
            CloseSearchBar(vis);
        }

        /// <summary>
        /// Error shown when the cable limitation setting is missing; the action only opens this
        /// dialog.
        /// </summary>
        private void ShowCableLimitationError()
        {
  
            MessageDialog d = new MessageDialog();
            d.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.CABLE_LIMIT_SETTING_NOT_FOUND, null);
            d.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            d.ShowDialog();

        }
        /// <summary>
        /// With a DSL tab open, the user picks in a dialog. Apply writes the configuration and
        /// loads it through the SPCI-only dialog. ACTION_NON saves to a file as a normal Save does.
        /// Any other answer does nothing. Without a DSL tab, the configuration is written and
        /// loaded through the normal dialog, possibly after a save prompt.
        /// </summary>
        private void ContinueLoadToScanner()
        {
            if (ApplicationManager.GetManager().IsDSLTabOpen)
            {
                MessageDialog d = new MessageDialog();
                d.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.DSL_CONFIGURATION_LOAD, null);
                d.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                d.ShowDialog();
                if (d.ActionType == MessageActionType.ACTION_APPLY)
                {
                    SaveNameAndNotes();
                    UpdateConfigurationTabHeader();
                    // The one-argument SaveScannerConfiguration returns a file path that
                    // LoadConfiguration then reads. A null path makes LoadConfiguration return
                    // without showing anything.
                    LoadConfiguration(ApplicationManager.GetManager().SaveScannerConfiguration(DOMScannerObj), true);
                    if (ConfigModifyContentScreen != null)
                        ConfigModifyContentScreen.UpdateRuleView();
                    ClearConfigurationStack(false);
                }
                else if (d.ActionType == MessageActionType.ACTION_NON)
                {
                    SaveNameAndNotes();
                    UpdateConfigurationTabHeader();
                    ClearConfigurationStack(this.SaveConfiguration(false));
                }

            }
            else
            {
              // Before loading to the scanner, the user is asked to save only if there are unsaved
              // changes and at least one valid MDF rule set. A save from the prompt marks the tab
              // saved only when it succeeds; without the prompt the saved state stays as it is.
              IsConfigSavedEarlier = IsSaved;
              if (!IsSaved &&isValidMdfRulesAvailable())
                    IsConfigSavedEarlier=ShowSaveMDFConfigMsg();
                SaveNameAndNotes();
                UpdateConfigurationTabHeader();
                // Passing false selects the full load-test dialog rather than the SPCI-only one.
                LoadConfiguration(ApplicationManager.GetManager().SaveScannerConfiguration(DOMScannerObj), false);
                if (ConfigModifyContentScreen != null)
                    ConfigModifyContentScreen.UpdateRuleView();
                ClearConfigurationStack(false);
                // This runs last because the load steps above can change the saved state. The flag
                // is then set to the state before the load, or to the result of the prompted save.
                IsSaved = IsConfigSavedEarlier;
            }
        }

        /// <summary>
        /// Returns false when the scanner lacks MDF support. Otherwise it returns true if at least
        /// one rule set in the MDF category is valid, so an empty rule-set collection also gives
        /// false.
        /// </summary>
        private bool isValidMdfRulesAvailable()
        {
            bool isMDFRulesAvailable = false;
             
            if (DOMScannerObj.IsMDFSupported)
            {
              isMDFRulesAvailable= DOMScannerObj.MDFParameterCat.RuleSets.Values.Any(o => o.IsValid);
                
            }
            return isMDFRulesAvailable;

        }
        /// <summary>
        /// ACTION_OK triggers a Save by raising the action event on this control. The event is
        /// handled synchronously before RaiseEvent returns, so IsSaved read right afterwards
        /// reflects whether the file was written. Any other answer returns false.
        /// </summary>
        private Boolean ShowSaveMDFConfigMsg()
        {
                      
            MessageDialog d = new MessageDialog();
            d.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.MDF_SAVE, null);
            d.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            d.ShowDialog();
            if (d.ActionType == MessageActionType.ACTION_OK)
            {
                
                // The save marks the tab saved only when the file was written.
                RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.MENU_CONFIG_SAVE);
                return this.IsSaved;
            }
            return false;
        }
        /// <summary>
        /// Raises the action on this element. It reaches the handler added in GenerateEventHandlers
        /// first and then bubbles to ancestors.
        /// </summary>
        private void RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions GlobalAction)
        {
            NGGlobalActionsRoutedEventArgs e = new NGGlobalActionsRoutedEventArgs();
            e.ConfigMenuAction = GlobalAction;
            e.RoutedEvent = NGGlobalActionsRoutedEvents.NGActionRoutedEvent;

            this.RaiseEvent(e);
        }

        /// <summary>
        /// Copies the name and notes typed on the modify screen into the configuration. With no
        /// modify screen loaded, nothing happens.
        /// </summary>
        public void SaveNameAndNotes()
        {
            if (ConfigModifyContentScreen != null)
            {
                ConfigModifyContentScreen.SaveNameAndNotes();
            }
        }

        /// <summary>
        /// To Resolve the issue of Default parsing not been stored after reloading in DSL bug id 4581
        /// </summary>
        public void CheckDefaultforDLParsing()
        {
            // Passes the request to the modify screen's parsing-defaults check when a modify
            // screen exists; otherwise it does nothing.
            if (ConfigModifyContentScreen != null)
            {
                ConfigModifyContentScreen.CheckDLParsingDefaults();
            }
        }

        /// <summary>
        /// Acts only on true: it sets the saved flag and clears the modify screen's change stack.
        /// False leaves both the flag and the stack unchanged.
        /// </summary>
        private void ClearConfigurationStack(bool isSaved)
        {
            if (isSaved)
            {
                this._IsSaved = true;
                if (ConfigModifyContentScreen != null)
                {
                    ConfigModifyContentScreen.ClearConfigurationStack();
                }
            }
        }

        /// <summary>
        /// Returns SaveConfiguration's result but, unlike the Save menu action, does not set the
        /// saved flag or clear the change stack.
        /// </summary>
        public bool SaveOnExit()
        {
            SaveNameAndNotes();
            UpdateConfigurationTabHeader();
            if (this.SaveConfiguration(false))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Works out the suggested file name, opens the Save or Save As dialog, and writes the file
        /// if a path comes back. It returns true only when the write reports NOERROR. The scanner's
        /// ConfigFileName is then set to the full path so later saves start from it.
        /// </summary>
        private bool SaveConfiguration(bool bSaveAs)
        {
            string FilePath = string.Empty;
            bool HasOldScnConfigExt = false;
            IOReturnCodes retCode = IOReturnCodes.NOERROR;

            // Example: a ConfigFileName of "C:\cfg\Front.scncfg" has the file name "Front.scncfg",
            // which is 12 characters; cutting off the last 7 leaves "Front". Otherwise ".scncfg"
            // is appended to ConfigName, so "Front" becomes "Front.scncfg", and "Front" becomes
            // the suggested name.
            if (DOMScannerObj.ConfigFileName.Length > 0 && DOMScannerObj.ConfigFileName.EndsWith(".scncfg"))
            {
                HasOldScnConfigExt = true;
                this._ConfigFileName = System.IO.Path.GetFileName(DOMScannerObj.ConfigFileName).Substring(0, System.IO.Path.GetFileName(DOMScannerObj.ConfigFileName).Length - 7);
            }
            else
            {
                DOMScannerObj.ConfigFileName = DOMScannerObj.ConfigName.Clone() + ".scncfg";
                this._ConfigFileName = DOMScannerObj.ConfigName;
            }

            // The suggested name is _ConfigFileName plus the extension read from the settings; the
            // folder, extension and filter also come from the settings.
            if (bSaveAs)
                FilePath = NGCommonDialogs.SaveConfigurationAs(ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/configuration/location"),
                                                                this._ConfigFileName + ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/configuration/extension"),
                                                                ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/configuration/extension"), 
                                                                ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/configuration/filter"));
            else
                FilePath = NGCommonDialogs.SaveConfiguration(ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/configuration/location"),
                                                                this._ConfigFileName + ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/configuration/extension"),
                                                                ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/configuration/extension"), 
                                                                ApplicationManager.GetManager().Resources.GetSettingNode("/appconfig/settings/file/configuration/filter"));

            // A null path means the dialog was cancelled and nothing is written.
            if (FilePath != null)
            {
                // The rule view on the modify screen is refreshed after the write whether or not
                // it succeeded.
                retCode = ApplicationManager.GetManager().SaveScannerConfiguration(DOMScannerObj, FilePath);
                if (ConfigModifyContentScreen != null)
                    ConfigModifyContentScreen.UpdateRuleView();
                if (retCode == IOReturnCodes.NOERROR)
                {
                    DOMScannerObj.ConfigFileName = FilePath;
                    RefreshRecentFiles();
                    return true;
                }
                else
                {
                    this.ShowFileIOError(retCode, IOCategory.CONFIG);
                    return false;
                }
            }
            else
            {
                // On cancel, if ".scncfg" was appended above, those 7 characters are cut off
                // again; "Front.scncfg" goes back to "Front".
                if (!HasOldScnConfigExt)
                {
                    DOMScannerObj.ConfigFileName = DOMScannerObj.ConfigFileName.Substring(0, DOMScannerObj.ConfigFileName.Length - 7);
                }
            }
            return false;
        }

        /// <summary>
        /// Maps each listed IO failure code to its message type, tagged with the category. NOERROR
        /// and any unlisted code return without showing a dialog.
        /// </summary>
        private void ShowFileIOError(IOReturnCodes ErrorCode, IOCategory Category)
        {
            MessageDialog d = new MessageDialog();
            switch (ErrorCode)
            {
                case IOReturnCodes.FILE_READONLY_ERROR:
                    d.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.ERROR_IO_READ_ONLY, Category);
                    break;
                case IOReturnCodes.FILE_UNAUTHORIZED_ERROR:
                    d.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.ERROR_IO_UNAUTHORIZED, Category);
                    break;
                case IOReturnCodes.FILE_CORRUPTED_ERROR:
                    d.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.ERROR_IO_FILE_CORRUPTED, Category);
                    break;
                case IOReturnCodes.GENERIC_ERROR:
                    d.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.ERROR_IO_GENERIC_ERROR, Category);
                    break;
                case IOReturnCodes.FILE_UPGRADE_ERROR:
                    d.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.ERROR_IO_UPGRADE_ERROR, Category);
                    break;
                default:
                case IOReturnCodes.NOERROR:
                    d = null;
                    return;
            }
            d.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            d.ShowDialog();
            d = null;
        }

        /// <summary>
        /// Gets the configuration modify view.
        /// </summary>
        /// <value>The configuration modify view.</value>
        public ConfigurationGenericActions ConfigModifyView
        {
            get { return this._ConfigModifyView; }
            set { this._ConfigModifyView = value; }
        }

        /// <summary>
        /// Gets or sets the Unique ID.
        /// </summary>
        /// <value>The Unique ID of the Tab.</value>
        public Guid TabGUID { get { return _tabGUID; } set { _tabGUID = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether [is config saved earlier].
        /// </summary>
        /// <value><c>true</c> if [is config saved earlier]; otherwise, <c>false</c>.</value>
        private bool IsConfigSavedEarlier
        {
            get { return this._isConfigSavedEarlier; }
            set { this._isConfigSavedEarlier = value; }
        }

        #region Parameter Checksum -Wizard mode
        /// <summary>
        /// Gets the current wizard mode .
        /// </summary>
        /// <value>Created to detect the current mode configuration wizard </value>
        public ConfigWizardMode CurrentWizardMode { get { return this._CurrentWizardMode; } set { this._CurrentWizardMode = value; } }
        #endregion

        /// <summary>
        /// Model passed to the summary screen each time ShowConfigStartScreen runs with a non-null
        /// value.
        /// </summary>
        public ScannerModel CurrentModel
        {
            get { return this._CurrentModel; }
            set
            {
                this._CurrentModel = value;
            }
        }

        #region Parameter Checksum -Wizard mode
        /// <summary>
        /// Gets or sets the current scanner family.
        /// </summary>
        public ScannerFamily CurrentFamily { get { return this._CurrentFamily; } set { this._CurrentFamily = value; } }
        #endregion

        /// <summary>
        /// The setter stores the view first and then redraws. Show methods that read CurrentView
        /// therefore already see the new value, and assigning the same view again rebuilds that
        /// screen.
        /// </summary>
        public ScreenType CurrentView
        {
            get
            {
                return this._CurrentView;
            }
            set
            {
                this._CurrentView = value;
                ShowTabItemContent(value);
            }
        }

        public String ConfigFileName
        {
            get
            {
                return _ConfigFileName;
            }
            set
            {
                _ConfigFileName = value;
            }
        }

        /// <summary>
        /// Public so ContinueLoadToScanner, and the host tab, can restore or inspect the saved
        /// state; CloseConfigurationTab reads it to decide whether to prompt.
        /// </summary>
        public bool IsSaved
        {
            get
            {
                return _IsSaved;
            }
            set
            {
                _IsSaved = value;
            }
        }

        public bool IsLoadedFromScanner
        {
            get
            {
                return _IsLoadedFromScanner;
            }
            set
            {
                _IsLoadedFromScanner = value;
            }
        }

        private void TabConfig_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #region First Level Wizard screens

        /// <summary>
        /// Sets the help screen state first so help matches the screen that is about to be built.
        /// </summary>
        private void ucSelectPluginContent_SelectScannerUSBConnected()
        {
            NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, NGHelp.HelpScreenState.CONFIG_SELECT_USB);
            this.CurrentView = ScreenType.SelectConnectedPlugin;
        }

        /// <summary>
        /// SPCI and not-connected both lead to the family screen and differ only in the help state
        /// they set.
        /// </summary>
        private void ucSelectPluginContent_SelectScannerSPCI()
        {
            NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, NGHelp.HelpScreenState.CONFIG_SELECT_SPCI);
            this.CurrentView = ScreenType.SelectFamily;
        }

        private void ucSelectPluginContent_SelectScannerNOTConnected()
        {
            NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, NGHelp.HelpScreenState.CONFIG_SELECT_NON_CONNECTED);

            this.CurrentView = ScreenType.SelectFamily;
        }

        /// <summary>
        /// Refreshes the summary, raises the name update, and switches to the summary view, which
        /// redraws it. The name update is invoked here without a handler check.
        /// </summary>
        private void UpdateConfigurationSummary()
        {
            this.ConfigSummaryScreen.UpdateConfigurationSummary();
            this.UpdateConfigurationName(this._tabGUID, DOMScannerObj.ConfigName);
            this.CurrentView = ScreenType.ConfigSummaryStart;
        }

        /// <summary>
        /// Stamps the current time only when the tab has unsaved changes and a scanner object
        /// exists, so viewing a saved configuration keeps its old date.
        /// </summary>
        private void UpdateConfigModifiedDate()
        {
            if (!_IsSaved)
            {
                if (DOMScannerObj != null)//bug 5575
                    DOMScannerObj.ConfigFileModifiedDate = DateTime.Now;
            }
            
        }

        /// <summary>
        /// Updates the configuration tab header.
        /// </summary>
        public void UpdateConfigurationTabHeader()
        {
            // With no summary screen loaded, neither the summary nor the tab name is updated.
            if (this.ConfigSummaryScreen != null)
            {
                this.ConfigSummaryScreen.UpdateConfigurationSummary();
                if (this.UpdateConfigurationName != null)
                    this.UpdateConfigurationName(this._tabGUID, DOMScannerObj.ConfigName);
            }
        }

        /// <summary>
        /// The model list dialog receives the plug-in version, not the scanner object.
        /// </summary>
        private void ShowModelList()
        {
            MessageDialog d = new MessageDialog();
            d.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.MODEL_LIST_POPUP, DOMPlugin);
            d.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            d.ShowDialog();
        }

        /// <summary>
        /// The info dialog receives both the configuration object and the connected device, which
        /// is null after a file or object load.
        /// </summary>
        private void ShowInfo()
        {
            MessageDialog d = new MessageDialog();
            d.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.CONFIG_INFO, DOMScannerObj, ConnectedScanner);
            d.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            d.ShowDialog();
        }

        private void ShowAppDeveloperReport()
        {
            ApplicationManager.GetManager().ShowPluginAttribReport(DOMScannerObj);
        }
        #endregion

        /// <summary>
        /// Sends 2D barcodes for the scanner, labelled with the model name. If the send reports
        /// failure, it shows the general e-mail failure dialog.
        /// </summary>
        private void EmailBarCodes()
        {
            //bug 4594
            if (string.IsNullOrEmpty(ConnectedScannerModelName))
            {
                ConnectedScannerModelName = DOMScannerObj.Family;
            }
            if (!ApplicationManager.GetManager().Email2DBarcode(DOMScannerObj, ConnectedScannerModelName))
            {
                MessageDialog dlg = new MessageDialog();
                dlg.SetMessageDialogType(MessageDialogType.ERROR_GENERAL_EMAIL_FAILURE, null);
                dlg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Sends the configuration by e-mail and shows the general e-mail failure dialog when the
        /// send reports failure.
        /// </summary>
        private void EmailConfiguration()
        {
            if (!ApplicationManager.GetManager().EmailScannerConfiguration(DOMScannerObj))
            {
                MessageDialog dlg = new MessageDialog();
                dlg.SetMessageDialogType(MessageDialogType.ERROR_GENERAL_EMAIL_FAILURE, null);
                dlg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                dlg.ShowDialog();
            }

        }

        /// <summary>
        /// The close request is raised when IsSaved is true, or when the user answers Yes to the
        /// unsaved-data question.
        /// </summary>
        public void CloseConfigurationTab()
        {
            if (this.IsSaved)
            {
                // The tab GUID is the event's Source, so a handler higher up can tell which tab
                // asked to close.
                RoutedEventArgs e = new RoutedEventArgs(TabCloseRequestedEvent, this.TabGUID);
                this.RaiseEvent(e);
            }
            else
            {
                if (MessageBox.Show("Data not saved,,,do you want to exit?", "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    this.RaiseEvent(new RoutedEventArgs(TabCloseRequestedEvent, this.TabGUID));
            }
        }

        /// <summary>
        /// Clears the list, shows the busy indicator and wait cursor, starts the worker and then
        /// opens the modal wait dialog. ShowDialog blocks this method until the refresh thread
        /// closes the dialog through the dispatcher.
        /// </summary>
        private void RefreshUSBConnectedList()
        {
            this.ucBusyIndicator.StartAnimation();
            this.SelectPluginScreen.ClearPlugInList();
            Mouse.OverrideCursor = Cursors.Wait;
            this.ucBusyIndicator.StartAnimation();

            // Handlers are added before each run; the completion handler removes both again so
            // that later runs do not stack them.
            WaitDialogWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(WaitDialogWorker_DoWork);
            WaitDialogWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(WaitDialogWorker_RunWorkerCompleted);
            this.IsWaitDialogActive = true;
            this.waitDialog = new WaitAnimationDialog();
            this.waitDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            // The worker is started before ShowDialog because the modal call does not return until
            // the dialog is closed.
            WaitDialogWorker.RunWorkerAsync();
            this.waitDialog.ShowDialog();
        }

        /// <summary>
        /// Runs on a thread started by the worker. The list refresh is called on that thread, and
        /// every control and cursor change is marshalled to the UI thread with Dispatcher.Invoke,
        /// because WPF elements belong to the thread that created them.
        /// </summary>
        private void RefreshUSBConnectedListThread()
        {
            this.SelectPluginScreen.RefreshUSBList();
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                            (Action)(() =>
                            {
                                this.ucConfigTabMenu.mniRefreshList.IsEnabled = true;
                                this.ucBusyIndicator.StopAnimation();
                                Mouse.OverrideCursor = Cursors.Arrow;
                                // The flag ensures the dialog is closed once and only while it is
                                // still marked open.
                                if (this.IsWaitDialogActive)
                                {
                                    this.waitDialog.Close();
                                    this.IsWaitDialogActive = false;
                                }
                            }
                            ));
        }

        /// <summary>
        /// Back follows a fixed order of screens: the summary goes back to the model list (to the
        /// start when no family was chosen), modify goes back to the summary, and the start screen
        /// closes the tab.
        /// </summary>
        private void BackButton_Clicked()
        {
            // Clears any busy indicator left over from a refresh before the next screen is shown.
            this.ucBusyIndicator.Visibility = Visibility.Collapsed;
            switch (this.CurrentView)
            {
                default:
                    break;
                case ScreenType.SelectPluginStart:
                    // Back on the start screen closes the whole tab, with the GUID as the event
                    // source.
                    RoutedEventArgs e = new RoutedEventArgs(TabCloseRequestedEvent, this.TabGUID);
                    this.RaiseEvent(e);
                    break;

                case ScreenType.SelectFamily:
                    // The no-plug-in message shown on the start screen is hidden before returning
                    // to it.
                    ucSelectPluginContent.ucSelectPluginStart.HideNoPugInError();
                    CurrentView = ScreenType.SelectPluginStart;
                    break;

                case ScreenType.SelectPlugin:
                    CurrentView = ScreenType.SelectFamily;
                    break;
                    
                case ScreenType.ConfigSummaryStart:
                    CurrentView = CurrentFamily == null ? ScreenType.SelectPluginStart : ScreenType.SelectPlugin;
                    break;

                case ScreenType.ConfigModify:
                    CurrentView = ScreenType.ConfigSummaryStart;
                    break;

                case ScreenType.SelectConnectedPlugin:
                    ucSelectPluginContent.ucSelectPluginStart.HideNoPugInError();
                    CurrentView = ScreenType.SelectPluginStart;
                    break;
            }
        }

        /// <summary>
        /// Loads a configuration file into a scanner object and shows the load dialog, the SPCI
        /// variant when SPCIOnly is true. Before that, it checks each locally attached scanner. If
        /// one fails the firmware and MDF test below, an error is shown and no dialog opens. A null
        /// file name or an unreadable file returns at once.
        /// </summary>
        private void LoadConfiguration(string FileName, bool SPCIOnly)
        {
            if (FileName == null)
                return;

            ApplicationManager manager = ApplicationManager.GetManager();
            Scanner scannerObj = null;
            scannerObj = manager.GetScanner(FileName);
            if (scannerObj != null)
            {
                // A configuration made for newer firmware only produces a warning; the load
                // continues.
                if (scannerObj.State == ScannerObjectStates.InvalidLoadedConfigurationFirmware)
                {
                    //Warn user by displaying dialog but continue session
                    ShowOutdatedConfigError();
                }

                FindScannerFlow findScnFlow = new FindScannerFlow();
                ConfigPopupDialog dlg = new ConfigPopupDialog();
                findScnFlow.Conntext = ScannerContext.CONFIGMANAGER;
                findScnFlow.Mode = FindScannerMode.LOADCONFIG;
                findScnFlow.ConfigurationFile = FileName;
                findScnFlow.ScannerObject = scannerObj;
                List<RSMScanner> scanners;
                // If the local-scanner query fails or returns no list, the check is skipped and
                // the dialog opens.
                RSMStatus status = manager.RSMControl.GetLocalScanners(out scanners);
                if(status == RSMStatus.RSM_RETURN_SUCCESS && scanners != null)
                {
                    for(int i = 0; i < scanners.Count; i++)
                    {
                        // Only scanners whose compatibility result is anything other than
                        // MODEL_DIFF_PLUGIN_MATCHES get the firmware comparison.
                        if (manager.RSMScannerCompatibility(scanners[i], scannerObj) !=
                            ConfigurationCompatibilities.MODEL_DIFF_PLUGIN_MATCHES)
                        {
                            FirmwareCompareReturnCodes code = FirmwareCompareReturnCodes.BAD_PARAMETERS;
                            // incompatible MDF change -firmware compatibility value need to compare with IncompatibleMDFData.firmware not scannerObj.Plugin.firmware
                            if (scannerObj.PluginState != PluginStates.NOERROR)
                            {
                                // When the plug-in state is not NOERROR, the firmware stored in
                                // the file's incompatible-MDF data is used if present; otherwise
                                // the plug-in's firmware is used.
                                Dictionary<GlobalEnumerations.IncompatibleMDFInfo, string> data =
                                    NGApplicationManager.ApplicationManager.GetManager().GetIncompatibleMDFData(
                                        FileName);
                                code = manager.CompareFirmware(scanners[i].Firmware,
                                    data.ContainsKey(GlobalEnumerations.IncompatibleMDFInfo.FIRMWARE) ? data[GlobalEnumerations.IncompatibleMDFInfo.FIRMWARE] : scannerObj.Plugin.Firmware);
                            }
                            else
                            {
                                code = manager.CompareFirmware(scanners[i].Firmware,
                                    scannerObj.Plugin.Firmware);
                            }
                            
                            // The load stops for the first scanner where all three hold: the
                            // gateway firmware is higher, the configuration supports MDF, and
                            // IsMulticodeProgrammed returns true.
                            if (code == FirmwareCompareReturnCodes.GATEWAY_FIRMWARE_IS_HIGHER && 
                                scannerObj.IsMDFSupported &&  IsMulticodeProgrammed(scannerObj) == true)
                            {
                                this.ShowMulticodeLoadConfigError();
                                return;
                            }
                        }
                    }
                }
                if (SPCIOnly)
                {
                    dlg.SetDialogDisplayType(LoadDialogType.SCANNERCONFIGURATION_LOAD_TEST_SPCI, findScnFlow);
                }
                else
                {
                    dlg.SetDialogDisplayType(LoadDialogType.SCANNERCONFIGURATION_LOAD_TEST, findScnFlow);
                }
                dlg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                dlg.ShowDialog();
                // A string result reports "SYSTEM.STRING" after upper-casing its type name. Only
                // the exact text "DSL" raises the confirmed-exit action, carrying the file name
                // and a true flag.
                if (dlg.ReturnDataObject != null && dlg.ReturnDataObject.GetType().ToString().ToUpper().EndsWith("STRING"))
                    if ((dlg.ReturnDataObject as string).Equals("DSL"))
                        RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.MENU_CONFIG_LOAD_PROGRAM_SCANNER_CONFIRMED_EXIT,FileName,true);
            }
        }

        private void ShowMulticodeLoadConfigError()
        {
            MessageDialog d = new MessageDialog();
            d.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.MULTICODE_LOAD_CONFIG, null);
            d.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            d.ShowDialog();
        }

        /// <summary>
        /// The arrow cursor is restored first, so the warning does not appear under a wait cursor
        /// set by the caller.
        /// </summary>
        private void ShowOutdatedConfigError()
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            MessageDialog warnDlg = new MessageDialog();
            warnDlg.SetMessageDialogType(MessageDialogType.ERROR_CONFIGURATION_FIRMWARE_TOO_NEW, null);
            warnDlg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            warnDlg.ShowDialog();
        }

        /// <summary>
        /// Returns false for a null scanner or when the raw parameter keyed "834" is missing.
        /// Otherwise it returns true unless that parameter's current value starts with "0x00 ".
        /// </summary>
        private bool IsMulticodeProgrammed(Scanner scnObj)
        {
            if (scnObj != null && scnObj.RawParameterDictionary.ContainsKey("834"))
            {
                if (scnObj.RawParameterDictionary["834"].CurrentValue.Value.StartsWith("0x00 "))
                    return false;
                else
                    return true;
            }
            return false;
        }

        private void ShowInvalidConfiguratinError(string fileName)
        {
            ShowMessageDialog(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.ERROR_INVALID_CONFIGURATION, GetShortName(fileName));
        }

        private void ShowConfigurationPluginNotFoundError(string fileName)
        {
            this.ShowMessageDialog(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.ERROR_CONFIGURATION_PLUGIN_NOT_FOUND, GetShortName(fileName));
        }

        private void ShowConfigurationReadError()
        {
            this.ShowMessageDialog(MessageDialogType.ERROR_CONFIGURATION_READ, null); 
        }

        /// <summary>
        /// Keeps the text after the last backslash: "C:\cfg\Front.scncfg" gives "Front.scncfg", and
        /// a label with no backslash comes back unchanged.
        /// </summary>
        private string GetShortName(string fileName)
        {
            string result = string.Empty;
            string[] parts = fileName.Split('\\');
            if (parts.Length != 0)
                result = parts[parts.Length - 1];
            return result;
        }

        /// <summary>
        /// Generic modal message owned by the main window; obj is passed through to the dialog as
        /// its extra data.
        /// </summary>
        private void ShowMessageDialog(MessageDialogType messageDialogType, object obj)
        {
            MessageDialog d = new MessageDialog();
            d.SetMessageDialogType(messageDialogType, obj);
            d.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            d.ShowDialog();
        }

        /// <summary>
        /// Builds or reveals the screen for the view and sets the matching menu state. The family,
        /// plug-in and summary paths also write their load time to the trace output.
        /// </summary>
        private void ShowTabItemContent(ScreenType viewToShow)
        {
            Stopwatch sw1 = new Stopwatch();
            this.ucBusyIndicator.Visibility = Visibility.Collapsed;

            switch (viewToShow)
            {
                default:
                    break;

                // The start screen is never rebuilt here; ShuffleScreens only reveals the existing
                // start control.
                case ScreenType.SelectPluginStart:
                    this.ShuffleScreens(ScreenType.SelectPluginStart);
                    this.ucConfigTabMenu.CurrentView = ConfigTabMenu.ViewState.LEADING_SCREENS_NO_PLUGINS;
                    break;

                case ScreenType.SelectFamily:
                    sw1.Start();
                    this.ShowSelectFamilyScreen();
                    sw1.Stop();
                    Trace.Write("New approach image library family page loading " + sw1.Elapsed.Hours + " Hours, " + sw1.Elapsed.Minutes + " Minutes and " + sw1.Elapsed.Seconds + ". this amounts to a total of " + sw1.Elapsed.TotalMilliseconds + " ms");
                    this.ucConfigTabMenu.CurrentView = ConfigTabMenu.ViewState.LEADING_SCREENS;
                    break;

                case ScreenType.SelectPlugin:
                    sw1.Start();
                    this.ShowSelectPluginScreen(); 
                    sw1.Stop();
                    Trace.Write("New approach image library specific plug-in page loading " + sw1.Elapsed.Hours + " Hours, " + sw1.Elapsed.Minutes + " Minutes and " + sw1.Elapsed.Seconds + ". this amounts to a total of " + sw1.Elapsed.TotalMilliseconds + " ms");
                    this.ucConfigTabMenu.CurrentView = ConfigTabMenu.ViewState.LEADING_SCREENS;
                    break;

                case ScreenType.ConfigSummaryStart:
                    sw1.Start();
                    this.ShowConfigStartScreen();
                    sw1.Stop();
                    Trace.Write("New approach image library specific plug-in config summary page loading " + sw1.Elapsed.Hours + " Hours, " + sw1.Elapsed.Minutes + " Minutes and " + sw1.Elapsed.Seconds + ". this amounts to a total of " + sw1.Elapsed.TotalMilliseconds + " ms");
                    // ConfigSummaryStart switches the menu to its configuration state. The
                    // load-to-scanner flag below is set only when the object is Valid and lacks
                    // EDT; nothing here resets it to false.
                    this.ucConfigTabMenu.CurrentView = ConfigTabMenu.ViewState.CONFIG_DEF;
                    // Load to Scanner is turned off when a valid scanner object does not support
                    // the EDT protocol. Only the menu's switch into this view turns it back on.
                    if ((this.DOMScannerObj.State.Equals(ScannerObjectStates.Valid)) && (!(this.DOMScannerObj.SupportedEProgrammingProtocols.Contains(EConfigurationProtocols.EDT))))
                        this.ucConfigTabMenu.DisableLoadToScanner = true;
                    break;

                case ScreenType.ConfigModify:
                    this.ShowModifyConfigurationView();
                    this.ucConfigTabMenu.CurrentView = ConfigTabMenu.ViewState.CONFIG_DEF;
                    // Here the EDT check runs without the Valid-state condition used for the
                    // summary.
                    if (!(this.DOMScannerObj.SupportedEProgrammingProtocols.Contains(EConfigurationProtocols.EDT)))
                        this.ucConfigTabMenu.DisableLoadToScanner = true;
                    break;
                case ScreenType.SelectConnectedPlugin:
                    this.ShowSelectPluginScreen();
                    // With no plug-ins found, the menu goes to the no-plug-ins state, which a
                    // later refresh checks before switching views.
                    this.ucConfigTabMenu.CurrentView = this.SelectPluginScreen.PluginCount == 0 ? ConfigTabMenu.ViewState.LEADING_SCREENS_NO_PLUGINS : ConfigTabMenu.ViewState.LEADING_SCREENS_USB;
                    break;
            }
        }

        /// <summary>
        /// This function will shows the Select family screen
        /// </summary>
        private void ShowSelectFamilyScreen()
        {
           
            #region Remove Existing if any
            // The break right after Remove is needed because continuing a foreach over a
            // collection that was just modified throws. At most one family screen is removed.
            foreach (UIElement uiElm in this.grdConfigUserController.Children)
            {
                if (uiElm is SelectFamily)
                {
                    this.grdConfigUserController.Children.Remove(uiElm);
                    this.SelectFamilyScreen = null;
                    this.LoadedScreens.Remove(ScreenType.SelectFamily);
                    break;
                }
            }
            #endregion
            
            // The removal above also drops the type from LoadedScreens, so a fresh family list is
            // normally built and its selection handler attached.
            if (!this.LoadedScreens.Contains(ScreenType.SelectFamily))
            {
                this.SelectFamilyScreen = new SelectFamily();
                this.SelectFamilyScreen.ScannerFamilySelected += this.TempFamily_ScannerFamilySelected;
                if (LoadNewController(this.SelectFamilyScreen))
                    this.LoadedScreens.Add(ScreenType.SelectFamily);
            }
            else
                this.ShuffleScreens(ScreenType.SelectFamily);
        }

        
        /// <summary>
        /// This is the hanlder which will be called when the change famly is selected
        /// </summary>
        /// <param name="SelectedItem">This will the scanner family</param>
        private void TempFamily_ScannerFamilySelected(ScannerFamily SelectedItem)
        {
            // The family must be stored before the view changes, because building the plug-in
            // screen reads CurrentFamily.
            CurrentFamily = SelectedItem;
            this.CurrentView = ScreenType.SelectPlugin;
            NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, NGHelp.HelpScreenState.CONFIG_SELECT_PLUGIN);
        }

        /// <summary>
        /// This function will show the Select Plugin screen
        /// </summary>
        private void ShowSelectPluginScreen()
        {
            #region Remove existing if any
            foreach (UIElement uiElm in this.grdConfigUserController.Children)
            {
                if (uiElm is SelectPlugin)
                {
                    this.grdConfigUserController.Children.Remove(uiElm);
                    this.SelectPluginScreen = null;
                    this.LoadedScreens.Remove(ScreenType.SelectPlugin);
                    break;
                }
            }
            #endregion
            
            // CurrentView already holds the new value when this runs. The connected variant fills
            // its list through the background USB refresh behind a modal wait dialog; the family
            // variant filters its list by CurrentFamily.
            if (this.CurrentView == ScreenType.SelectConnectedPlugin)
            {
                this.SelectPluginScreen = new SelectPlugin(true);
                this.SelectPluginScreen.NoPluginsError += this.SelectPluginScreen_NoPluginsError;
                // The new screen is put into the grid before the refresh starts, so the list
                // control is present while entries arrive.
                this.LoadPlugInList();
                this.ucBusyIndicator.StartAnimation();
                Mouse.OverrideCursor = Cursors.Wait;
                this.ucBusyIndicator.StartAnimation();

                WaitDialogWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(WaitDialogWorker_DoWork);
                WaitDialogWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(WaitDialogWorker_RunWorkerCompleted);
                this.IsWaitDialogActive = true;
                this.waitDialog = new WaitAnimationDialog();
                this.waitDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                WaitDialogWorker.RunWorkerAsync();
                this.waitDialog.ShowDialog();
            }
            else
            {
                this.SelectPluginScreen = new SelectPlugin(false);
                this.SelectPluginScreen.NoPluginsError += this.SelectPluginScreen_NoPluginsError;
                this.LoadPlugInList();
                this.SelectPluginScreen.CurrentFamily = this.CurrentFamily;
                this.SelectPluginScreen.RefreshPlugInList();
            }
            // The selection handler is attached after the list is filled and, for the connected
            // case, after the modal wait dialog has closed.
            this.SelectPluginScreen.PluginlSelected += this.TempPlugin_PluginSelected;
            this.SelectPluginScreen.ToggleHelpGuides();
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Starts a separate thread with the UI thread's culture settings and returns straight
        /// away. The refresh thread, not the completion handler, closes the wait dialog.
        /// </summary>
        private void WaitDialogWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            Thread rthread = new Thread(new ThreadStart(this.RefreshUSBConnectedListThread));
            rthread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            rthread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            rthread.Start();
        }

        /// <summary>
        /// Removes both handlers so the next run can add them again without them firing twice.
        /// </summary>
        void WaitDialogWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            WaitDialogWorker.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(WaitDialogWorker_RunWorkerCompleted);
            WaitDialogWorker.DoWork -= new System.ComponentModel.DoWorkEventHandler(WaitDialogWorker_DoWork);
        }

        /// <summary>
        /// Adds the current plug-in screen to the grid when its type is not recorded yet; otherwise
        /// it reveals the recorded one.
        /// </summary>
        private void LoadPlugInList()
        {
            if (!this.LoadedScreens.Contains(ScreenType.SelectPlugin))
            {
                if (LoadNewController(SelectPluginScreen))
                    this.LoadedScreens.Add(ScreenType.SelectPlugin);
            }
            else
                this.ShuffleScreens(ScreenType.SelectPlugin);
        }

        /// <summary>
        /// Blocks the thread that raised the event for two seconds. The cursor, message and view
        /// change then run on the UI thread through the dispatcher.
        /// </summary>
        private void SelectPluginScreen_NoPluginsError()
        {
            //if there are no plugins in the lsit 
            Thread.Sleep(2000);
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                            (Action)(() =>
                            {
                                Mouse.OverrideCursor = Cursors.Arrow;
                                this.ucSelectPluginContent.ucSelectPluginStart.ShowNoPugInError();
                                this.CurrentView = ScreenType.SelectPluginStart;  
                            }
                            ));
        }

        /// <summary>
        /// Any exception from loading, including the one thrown for an invalid scanner object,
        /// shows the file-corruption dialog. After a good load, OnConfigWizardStart moves on from
        /// the summary to the modify screen in wizard mode.
        /// </summary>
        private void TempPlugin_PluginSelected(ScannerPlugInVersion SelectedItem)
        {
            try
            {
                DOMPlugin = SelectedItem;
                LoadDOM();
                this.CurrentView = ScreenType.ConfigSummaryStart;
                OnConfigWizardStart(null, null);
            }
            catch (Exception)
            {
                ShowApplicationFileCorruption();
            }
        }

        /// <summary>
        /// Builds the scanner object from DOMPlugin and requires it to be Valid. The stored name
        /// becomes its ConfigName, and DOMPlugin is replaced by the object's own plug-in. A null or
        /// non-Valid object throws, and no view change happens.
        /// </summary>
        private void LoadDOM()
        {
            DOMConfig = ApplicationManager.GetManager();
            DOMScannerObj =DOMConfig.GetScanner(DOMPlugin);
            if (DOMScannerObj != null && DOMScannerObj.State.Equals(ScannerObjectStates.Valid))
            {
                DOMScannerObj.ConfigName = _ConfigFileName;
                DOMPlugin = DOMScannerObj.Plugin;
                CurrentView = ScreenType.ConfigSummaryStart;
                EnablePrintAndEmailBarcodeMenuItem();
            }
            else
            {
                throw new System.ApplicationException("Critical Error");
            }
        }

        /// <summary>
        /// this modified loading DOM methode to load DOM already created through wizard
        /// (this call is called-Loading config from SPCI)
        /// </summary>
        /// <param name="objScanner">Scanner</param>
        public void LoadDOM(Scanner objScanner)
        {
            DOMConfig = ApplicationManager.GetManager();
            DOMScannerObj = objScanner;
            // A configuration built elsewhere has no connected device, so any device from an
            // earlier load is dropped.
            ConnectedScanner = null;
            if (DOMScannerObj == null)
            {
                throw new System.ApplicationException("Critical Error");
            }
            DOMPlugin = DOMScannerObj.Plugin;
            CurrentView = ScreenType.ConfigSummaryStart;
            EnablePrintAndEmailBarcodeMenuItem();
        }
        /// <summary>
        /// This methods will be called while loading a config file to configurator
        /// </summary>
        /// <param name="strConfigLocation"></param>
        public void LoadDOM(string strConfigLocation)
        {
            DOMConfig = ApplicationManager.GetManager();
            DOMScannerObj = DOMConfig.GetScanner(strConfigLocation);
            ConnectedScanner = null;
            if (this.DOMScannerObj == null)
            {
                throw new System.ApplicationException("Critical Error");
            }
            bool bCloseTab = false;
            // Any of these states closes the tab at once through the close request, so no summary
            // screen is shown for them. A newer firmware is warned of and opens on the latest plug-in.
            switch (this.DOMScannerObj.State)
            {
                case ScannerObjectStates.InvalidConfiguration:
                    this.ShowInvalidConfiguratinError(strConfigLocation);
                    bCloseTab = true;
                    break;
                case ScannerObjectStates.DeviceNotFound:
                    this.ShowConfigurationPluginNotFoundError(strConfigLocation);
                    bCloseTab = true;
                    break;
                case ScannerObjectStates.ConfigFileVersionUnsupported:
                case ScannerObjectStates.ConfigFileClassUnsupported:
                    this.ShowConfigurationReadError();
                    bCloseTab = true;
                    break;
                case ScannerObjectStates.InvalidWithNewerConfigurationData:
                    ShowMessageDialog(MessageDialogType.ERROR_INVALID_CONFIGURATION_MISSING_PARAMETER, null);  //Bug 5303 - Missing Parameter ID warning popup is not showing even though an invalid config is selected
                    bCloseTab = true;
                    break;
                case ScannerObjectStates.InvalidLoadedConfigurationFirmware:
                    ShowOutdatedConfigError();
                    // Forcing the state to Valid lets the later checks that need a Valid scanner
                    // object accept this configuration.
                    DOMScannerObj.State = ScannerObjectStates.Valid;
                    break;
            }
            if (bCloseTab)
            {
                RoutedEventArgs e = new RoutedEventArgs(TabCloseRequestedEvent, this.TabGUID);
                this.RaiseEvent(e);
                return;
            }
            DOMPlugin = this.DOMScannerObj.Plugin;
            CurrentView = ScreenType.ConfigSummaryStart;
            EnablePrintAndEmailBarcodeMenuItem();
        }

        /// <summary>
        /// Builds the scanner object from a USB-connected device. It returns true only on the
        /// default path, which shows the summary. Each error state restores the arrow cursor,
        /// except the unlicensed one, and shows its message labelled with the serial number. A null
        /// object returns false with no dialog.
        /// </summary>
        public bool LoadDOM(RSMScanner scanner)
        {
            DOMConfig = ApplicationManager.GetManager();
            DOMScannerObj = DOMConfig.GetScanner(scanner);
            ConnectedScanner = scanner;
            ConnectedScannerModelName = scanner.Model;//bug 4594
            if (DOMScannerObj != null)
            {
                switch(this.DOMScannerObj.State)
                {
                    case  ScannerObjectStates.InvalidConfiguration:
                        Mouse.OverrideCursor = Cursors.Arrow;
                        this.ShowInvalidConfiguratinError(NGConfigTabContentRes.UsbConnectedScanner + " " + scanner.SerialNumber);
                        return false;
                    case ScannerObjectStates.DeviceNotFound:
                        Mouse.OverrideCursor = Cursors.Arrow;
                        this.ShowConfigurationPluginNotFoundError(NGConfigTabContentRes.UsbConnectedScanner + " " + scanner.SerialNumber);
                        return false;
                    case ScannerObjectStates.ConfigFileVersionUnsupported:
                    case ScannerObjectStates.ConfigFileClassUnsupported:
                        Mouse.OverrideCursor = Cursors.Arrow;
                        this.ShowConfigurationReadError();
                        return false;
                    case ScannerObjectStates.ScannedDeviceUnlicensed:
                        // The label has no backslash, so GetShortName returns it whole.
                        string fileName = GetShortName(NGConfigTabContentRes.UsbConnectedScanner + " " + scanner.SerialNumber);
                        MessageDialog d = new MessageDialog();
                        d.SetMessageDialogType(MessageDialogType.APPLICATIONERROR, fileName);
                        d.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                        d.ShowDialog();
                        return false;
                    default:
                        DOMPlugin = this.DOMScannerObj.Plugin;
                        CurrentView = ScreenType.ConfigSummaryStart;
                        EnablePrintAndEmailBarcodeMenuItem();
                        // After the summary is shown, a notice appears if loading changed the
                        // cable setting automatically.
                        if (this.DOMScannerObj.IsCableSettingChanged)
                        {
                            MessageDialog m = new MessageDialog();
                            m.SetMessageDialogType(MessageDialogType.CABLE_LIMITATION_SETTING_AUTO_CHANGE, null);
                            m.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                            m.ShowDialog();
                        }
                        
                        return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Same pattern as the USB overload for a serial scanner, labelled by port number, but
        /// without the unlicensed and cable-setting checks. It returns true only when the summary
        /// is shown.
        /// </summary>
        public bool LoadDOM(SPCIScanner scanner)
        {
            DOMConfig = ApplicationManager.GetManager();
            DOMScannerObj = DOMConfig.GetScanner(scanner);
            if (DOMScannerObj != null)
            {
                if (this.DOMScannerObj.State == ScannerObjectStates.InvalidConfiguration)
                {
                    Mouse.OverrideCursor = Cursors.Arrow;
                    this.ShowInvalidConfiguratinError(NGConfigTabContentRes.Rs232ScannerConnect_Message + scanner.PortNumber.ToString());
                    return false;
                }
                else if (this.DOMScannerObj.State == ScannerObjectStates.DeviceNotFound)
                {
                    Mouse.OverrideCursor = Cursors.Arrow;
                    this.ShowConfigurationPluginNotFoundError(NGConfigTabContentRes.Rs232ScannerConnect_Message + scanner.PortNumber.ToString());
                    return false;
                }
                else if ((this.DOMScannerObj.State == ScannerObjectStates.ConfigFileClassUnsupported) || ( this.DOMScannerObj.State == ScannerObjectStates.ConfigFileVersionUnsupported))
                {
                    Mouse.OverrideCursor = Cursors.Arrow;
                    this.ShowConfigurationReadError();
                    return false;
                }
                else
                {
                    DOMPlugin = this.DOMScannerObj.Plugin;
                    CurrentView = ScreenType.ConfigSummaryStart;
                    EnablePrintAndEmailBarcodeMenuItem();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Raises the NG action routed event.
        /// </summary>
        /// <param name="GlobalAction">The global action.</param>
        private void RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions GlobalAction, Object Data, bool Flag)
        {
            NGGlobalActionsRoutedEventArgs e = new NGGlobalActionsRoutedEventArgs();
            e.ConfigMenuAction = GlobalAction;
            e.DataObject=Data;
            e.Flag=Flag;
            e.RoutedEvent = NGGlobalActionsRoutedEvents.NGActionRoutedEvent;

            this.RaiseEvent(e);
        }

        #region Second level Wizard Screens


        /// <summary>
        /// Loads the config start screen.
        /// </summary>
        private void ShowConfigStartScreen()
        {
            // The summary screen is built for the current scanner object; a summary of an earlier
            // one is removed first.
            if (this.ConfigSummaryScreen != null && this.ConfigSummaryScreen.Scanner != DOMScannerObj)
            {
                this.grdConfigUserController.Children.Remove(this.ConfigSummaryScreen);
                this.LoadedScreens.Remove(ScreenType.ConfigSummaryStart);
                this.ConfigSummaryScreen = null;
            }
            if (this.ConfigSummaryScreen == null)
                this.ConfigSummaryScreen = new ConfigStart(ref DOMPlugin, ref DOMScannerObj);
            // The model is handed over each time so the summary reflects a model chosen after the
            // screen was first built.
            if (CurrentModel != null)
                this.ConfigSummaryScreen.CurrentModel = this.CurrentModel;

            // A summary already in the grid is only revealed; a new one is added and recorded.
            if (this.LoadedScreens.Contains(ScreenType.ConfigSummaryStart))
                this.ShuffleScreens(ScreenType.ConfigSummaryStart);
            else
            {
                if (LoadNewController(ConfigSummaryScreen))
                    this.LoadedScreens.Add(ScreenType.ConfigSummaryStart);
            }
        }

        /// <summary>
        /// Needs a usable scanner object, as the menu actions do. Args of the dynamic type supply
        /// both the change item and the menu title; other args leave the earlier values.
        /// </summary>
        private void OnConfigDynamicItemChangeRequest(object sender, RoutedEventArgs e)
        {
            if (DOMScannerObj == null)
            {
                this.ShowApplicationError();
                return;
            }
            else if (DOMScannerObj.State != ScannerObjectStates.Valid || DOMScannerObj.ScannerParameters.Count == 0)
            {
                this.ShowApplicationError();
                return;
            }            
            this.CurrentWizardMode = NGSolutionGlobals.GlobalEnumerations.ConfigWizardMode.MODIFY;
            NGConfigSummaryDynamicRoutedEventArgs args = e as NGConfigSummaryDynamicRoutedEventArgs;
            if (args != null)
            {
                this.ConfigModifyView = args.ChangeItem;
                this.SelectedMenuTitle = args.MenuName;
            }
            this.CurrentView = ScreenType.ConfigModify;
        }

        /// <summary>
        /// Handles the ConfigSelectItemChange event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OnConfigItemChangeRequest(object sender, RoutedEventArgs e)
        {
            if(DOMScannerObj == null)
            {
                this.ShowApplicationError();
                return;
            }
            else if(DOMScannerObj.State != ScannerObjectStates.Valid || DOMScannerObj.ScannerParameters.Count == 0)
            {
                this.ShowApplicationError();
                return;
            }
               
            this.CurrentWizardMode = NGSolutionGlobals.GlobalEnumerations.ConfigWizardMode.MODIFY;
            NGConfigChangeItemRoutedEventArgs args = e as NGConfigChangeItemRoutedEventArgs;
            if (args != null)
            {
                this.ConfigModifyView = args.ChangeItem;
            }
            this.CurrentView = ScreenType.ConfigModify;
        }

        /// <summary>
        /// Handles the OnConfigWizardStart event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OnConfigWizardStart(object sender, RoutedEventArgs e)
        {
            this.CurrentWizardMode = NGSolutionGlobals.GlobalEnumerations.ConfigWizardMode.WIZARD;
            this.CurrentView = ScreenType.ConfigModify;
        }

        #endregion

        /// <summary>
        /// Builds a fresh modify screen each time. Wizard mode opens it on WIZARD_START; otherwise
        /// it opens on ConfigModifyView, with the menu title added for dynamic pages.
        /// ShuffleScreens returns at once for ConfigModify, so the new screen becomes the only
        /// visible child through LoadNewController.
        /// </summary>
        private void ShowModifyConfigurationView()
        {
            // A modify screen still loaded is replaced by the new one.
            if (this.ConfigModifyContentScreen != null)
                this.grdConfigUserController.Children.Remove(this.ConfigModifyContentScreen);
            this.LoadedScreens.Remove(ScreenType.ConfigModify);
            if(this.CurrentWizardMode == NGSolutionGlobals.GlobalEnumerations.ConfigWizardMode.WIZARD)
            {
                this.ConfigModifyContentScreen = new Configuration(NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.WIZARD_START, ref DOMPlugin, ref DOMScannerObj, ref ConnectedScanner);
                this.ConfigModifyContentScreen.CurrentWizardMode = NGSolutionGlobals.GlobalEnumerations.ConfigWizardMode.WIZARD;
            }
            else
            {
                this.ConfigModifyContentScreen = new Configuration(this.ConfigModifyView, ref DOMPlugin, ref DOMScannerObj, ref ConnectedScanner);
                this.ConfigModifyContentScreen.CurrentWizardMode = NGSolutionGlobals.GlobalEnumerations.ConfigWizardMode.WIZARD;
                if(this.ConfigModifyView == ConfigurationGenericActions.DYNAMIC_WIZARD_PAGE_MODIFY)
                {
                    this.ConfigModifyContentScreen.SelectedMenuTitle = this.SelectedMenuTitle;
                    this.ConfigModifyContentScreen.ConfigView = ConfigurationGenericActions.DYNAMIC_WIZARD_PAGE_MODIFY;
                }
            }

            if (this.LoadedScreens.Contains(ScreenType.ConfigModify))
                this.ShuffleScreens(ScreenType.ConfigModify);
            else
            {
                if (LoadNewController(ConfigModifyContentScreen))
                    this.LoadedScreens.Add(ScreenType.ConfigModify);
            }
        }
        
        #region Controller Management
        /// <summary>
        /// This funcation will load a new controll
        /// </summary>
        /// <param name="Item">The UIElement need to be load on the screen</param>
        /// <returns></returns>
        private bool LoadNewController(UIElement Item)
        {
            try
            {
                this.CollapseAllExistingScreens();
                this.grdConfigUserController.Children.Add(Item);
                return true;
            }
            catch (Exception)
            {
                //There was an error while Loading the controller
                return false;
            }
        }

        private void CollapseAllExistingScreens()
        {
            foreach (UIElement uiElm in this.grdConfigUserController.Children)
            {
                uiElm.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// This function will show only the desired screen, all the screens which are already loaded will be hidden
        /// </summary>
        /// <param name="ScreenToShow">The screen need to be show</param>
        /// <returns></returns>
        private void ShuffleScreens(ScreenType ScreenToShow)
        {
            if (ScreenToShow == ScreenType.ConfigModify)
                return;
            #region Remove the Modify Screen
            // Breaking right after Remove avoids continuing to enumerate a collection that was
            // just changed, which would throw.
            foreach (UIElement uiElm in this.grdConfigUserController.Children)
            {
                if (uiElm is Configuration)
                {
                    this.grdConfigUserController.Children.Remove(uiElm);
                    this.ConfigModifyContentScreen = null;
                    this.LoadedScreens.Remove(ScreenType.ConfigModify);
                    break;
                }
            }
            #endregion

            foreach (UIElement uiElm in this.grdConfigUserController.Children)
            {
                uiElm.Visibility = Visibility.Collapsed;

                switch (ScreenToShow)
                {
                    case ScreenType.ConfigModify:
                        break;

                    case ScreenType.SelectPluginStart:
                        if (uiElm is SelectPluginStart)                      
                            uiElm.Visibility = Visibility.Visible;                        
                        break;

                    case ScreenType.SelectFamily:
                        if (uiElm is SelectFamily)
                            uiElm.Visibility = Visibility.Visible;
                        break;

                    case ScreenType.SelectPlugin:
                        if (uiElm is SelectPlugin)
                            uiElm.Visibility = Visibility.Visible;
                        break;

                    case ScreenType.ConfigSummaryStart:
                        if (uiElm is ConfigStart)
                            uiElm.Visibility = Visibility.Visible;
                        break;

                    case ScreenType.SelectConnectedPlugin:
                        if (uiElm is SelectPlugin)
                            uiElm.Visibility = Visibility.Visible;
                        break;

                    default:
                        break;
                }
               
            }
        }

        /// <summary>
        /// Closes the search bar.
        /// After Navigation back from Program scanner-handling the search bar
        /// </summary>
        /// <param name="vis">The vis.</param>
        public void CloseSearchBar(Visual vis)
        {
            if (this.ConfigModifyContentScreen != null)
            {
                this.ConfigModifyContentScreen.CollapseSearch(vis);
            }
        }

        #endregion

        /// <summary>
        /// Values read by ShowTabItemContent, BackButton_Clicked and ShuffleScreens. Both
        /// SelectPlugin and SelectConnectedPlugin are served by one SelectPlugin control.
        /// </summary>
        public enum ScreenType
        {
            SelectPluginStart,
            SelectFamily,
            SelectPlugin,
            ConfigSummaryStart,
            ConfigModify,
            SelectConnectedPlugin
        };

        /// <summary>
        /// A preview (tunnelling) handler runs before the clicked child handles the press, so the
        /// search bar collapses first; OriginalSource is the element actually clicked.
        /// </summary>
        private void ucTabConfig_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Visual d = e.OriginalSource as Visual;
            CloseSearchBar(d);
        }

        /// <summary>
        /// Same as the tab handler, but for clicks that start on the tab menu.
        /// </summary>
        private void ucConfigTabMenu_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Visual d = e.OriginalSource as Visual;
            CloseSearchBar(d);
        }
    }
}
