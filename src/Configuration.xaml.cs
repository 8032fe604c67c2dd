/*
 * Hosts the scanner configuration editor: a summary menu on the left, a search list, bottom wizard
 * buttons and a grid (gdParameterEditHolder) of parameter screens that are each built on first
 * visit and afterwards only shown or collapsed. Routed events from the nested parameter controls
 * funnel into MasterDynamicEventsPrimaryRoutedEvent, which writes the new value into the shared
 * Scanner object, applies dependent-parameter rules, mirrors the change between the search list
 * and the open screens, and records the first previous value of each parameter for undo. Next and
 * Previous walk the summary's index maps (FullContent and DynamicContent) to choose the
 * neighbouring screen. Cancel rolls back cables, parameters and modify-data state. Every
 * bottom-button press clears the undo record, so a later Cancel only undoes edits made after that
 * press.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using NGSolutionGlobals;
using NGCompositeControls;
using System.Resources;
using System.Windows.Resources;
using NGDialogs;
using System.Windows.Threading;
using NGApplicationManager;

namespace NGConfigTabContent
{
    public partial class Configuration : UserControl
    {
        bool HasEmptySearchElement = false;
        /// <summary>
        /// Cached reference to the search item whose ElementID is "EMPTY_FILTER". RefreshSearchList
        /// finds it on first use and rewrites its ElementName to make the no-results row match or
        /// miss the filter.
        /// </summary>
        ConfigSearchItem SearchEmptyWarning = null;
        ConfigSearchItem searchHelp = null;
        /// <summary>
        /// Control shown inside the "EMPTY_FILTER" row. It starts collapsed and RefreshSearchList
        /// makes it visible only when a search finds nothing.
        /// </summary>
        NGSearchBarNoItem searchEmpty = null;
        /// <summary>
        /// Control shown inside the help row that matches when nothing is typed. Unlike searchEmpty
        /// it starts visible.
        /// </summary>
        ConfigSearchHelpText searchHelpText = null;

        /// <summary>
        /// A DependencyProperty that holds the CurrentWizardMode used by this Configuration instance 
        /// Values set to this property customize the UI accordingly 
        /// </summary>
        public static readonly DependencyProperty CurrentWizardModeProperty =
            DependencyProperty.Register(
                                        "CurrentWizardMode",
                                        typeof(GlobalEnumerations.ConfigWizardMode), typeof(Configuration),
                                        new FrameworkPropertyMetadata(GlobalEnumerations.ConfigWizardMode.ONLINE, FrameworkPropertyMetadataOptions.None,
                                        CurrentWizardModePropertyChanged)
                                      );
        /// <summary>
        /// Last text received from the search box. UserFilter overwrites an empty or default value
        /// with the help row's key, so this field is rarely empty once filtering has run.
        /// </summary>
        string SearchString = "";
        /// <summary>
        /// Scanner plug-in, scanner model and connected device handed in by the caller. All edits
        /// in this control are written straight into DOMScannerObj, with no private copy.
        /// </summary>
        ScannerPlugInVersion DOMPlugin = null;
        Scanner DOMScannerObj = null;
        RSMScanner ConnectedScanner = null;
        /// <summary>
        /// Builds parameter controls from the scanner's parameter groups and owns SearchItems, the
        /// collection bound to the search list. Most UI refreshes in this class go through it.
        /// </summary>
        NGDOMParser ConfigurationParser = null;
        /// <summary>
        /// Recomputed on each parameter event. True means the edit came from the search list, so
        /// handlers refresh the main screens instead of the search copy, and the reverse when
        /// false.
        /// </summary>
        bool IsFromSearchBar = false;


        /// <summary>
        /// Screen instances, each created by its Show* method the first time its screen is
        /// requested. They stay null until then, and ClearAdvancedSettings, ShowMDFRule and
        /// ShowUDIScreen null several of them so that the next visit builds a fresh instance.
        /// </summary>
        ConfigNameNotesContent NameNotesContent = null;
        ConfigCableBasic CableBasicContent = null;
        ConfigBarCodesContent BarCodeContent = null;
        ConfigModifyDataContent ADFBasicScreen = null;
        ConfigModifyDataCardContent ADFRuleScreen = null;
        ConfigModifyDataPrefixSuffixContent ADFPrefixSuffix = null;
        ConfigMDFContent MDFRuleScreen = null;
        UDIConfigContent UDIScreen = null;
        ConfigGeneralContent GeneralContent = null;
        ConfigPrintOptionsContent PrintOptionsContent = null;
        ConfigDynamicContent DynamicContent = null;
        ConfigDLContent DLContent = null;
        ConfigLoadAndPrint LoadAndPrint = null;

        /// <summary>
        /// Backing value of ConfigView. It only records the last requested screen; what is actually
        /// displayed is tracked in CurrentScreen.
        /// </summary>
        GlobalEnumerations.ConfigurationGenericActions _ConfigView = GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC;
        /// <summary>
        /// Screen currently shown. Only ShuffleScreens assigns it, and it does so before checking
        /// whether the screen exists. Wizard navigation, undo and the search sync all branch on it.
        /// </summary>
        GlobalEnumerations.ConfigurationGenericActions CurrentScreen;
        /// <summary>
        /// Parameter type of the screen most recently built. Each Show* method sets it just before
        /// it creates its screen.
        /// </summary>
        GlobalEnumerations.NGScannerParaTypes CurrentScreenSelection = GlobalEnumerations.NGScannerParaTypes.SYMBOLOGIES;
        /// <summary>
        /// Hash code of the selected dynamic menu entry, taken from
        /// NGConfigChangeItemDynamicRoutedEventArgs.MenuHashCode. A value of zero or less means no
        /// entry is known, and the title in _SelectedMenuTitle is used instead.
        /// </summary>
        private int _SelectedMenuItem = -1;
        private string _SelectedMenuTitle = "";
        /// <summary>
        /// Maps each fixed screen to the GetHashCode of its element in gdParameterEditHolder. A key
        /// present here means the screen is built, and ShuffleScreens uses the hash to pick which
        /// child to make visible.
        /// </summary>
        Dictionary<GlobalEnumerations.ConfigurationGenericActions, int> LoadedScreens = new Dictionary<GlobalEnumerations.ConfigurationGenericActions, int>();
        /// <summary>
        /// Same role as LoadedScreens for dynamic screens, keyed by screen title because many
        /// screens share the DYNAMIC_SCREEN action.
        /// </summary>
        Dictionary<string, int> LoadedDynamicScreens = new Dictionary<string, int>();
        /// <summary>
        /// Undo record keyed by parameter ID. Only the first event for an ID since the last clear
        /// is kept, so its PreviousValue is the value that ID had before editing began.
        /// </summary>
        Dictionary<string, NGDynamicRoutedEventArgs> ParameterCategroyBackup = new Dictionary<string, NGDynamicRoutedEventArgs>();
        /// <summary>
        /// Snapshot of the first MAX_CABLE_CONFIG_COUNT entries of ConfiguredCables taken by
        /// BackCableSettings. Null means no snapshot exists and cable undo is skipped.
        /// </summary>
        private SortedDictionary<int, string> _ConfiguredCablesBackup;
        /// <summary>
        /// Number of cable slots copied to and restored from the backup. Both copy loops run only
        /// when the source holds at least this many entries.
        /// </summary>
        private const short MAX_CABLE_CONFIG_COUNT = 4;
        private string _ConfigCableTwo = string.Empty;
        private string _ConfigCableThree = string.Empty;
        string _CurrentDynamicScreenTitle = "";

        /// <summary>
        /// Receives the caller's scanner objects, builds the search index from every CATEGORY
        /// parameter group and every configuration option, binds and filters the search list, fills
        /// the summary panel, and then opens the initial screen through the ConfigView setter. The
        /// ref parameters are only read, so the caller's variables are not reassigned.
        /// </summary>
        public Configuration(GlobalEnumerations.ConfigurationGenericActions InitialiserScreen, ref ScannerPlugInVersion GlobalDOMPlugin, ref Scanner GlobalDOMScannerObj, ref RSMScanner ConnectedScanner)
        {
            InitializeComponent();
            GenerateEventHandlers();
            DOMPlugin = GlobalDOMPlugin;
            DOMScannerObj = GlobalDOMScannerObj;
            this.ConnectedScanner = ConnectedScanner;
            ConfigurationParser = new NGDOMParser(DOMScannerObj, this.ConnectedScanner);

            // Search items are created for every CATEGORY group up front, so parameters can be
            // found before their screen has ever been built.
            for (int iCounter = 0; iCounter < DOMScannerObj.ScannerParameters.Count; iCounter++)
            {
                ParameterGroup ParaGroup = DOMScannerObj.ScannerParameters[iCounter].Item as ParameterGroup;
                if (ParaGroup != null && DOMScannerObj.ScannerParameters[iCounter].Item != null && (ParaGroup.UIType.ToUpper() == "CATEGORY"))
                {
                    ConfigurationParser.CreateParamList(ParaGroup.Items, false, "", "");
                }
            }

            for (int counter = 0; counter < DOMScannerObj.ConfigOptions.Count; counter++)
            {
                ParameterGroup ConfigOption = DOMScannerObj.ConfigOptions[counter].Item as ParameterGroup;
                if (ConfigOption != null)
                {
                    ConfigurationParser.CreateParamList(ConfigOption.Items, false, "", "");
                }
            }

            //Add an dummy stuff entry in search list to ensure the header always appears
            searchEmpty = new NGSearchBarNoItem();
            searchEmpty.Visibility = Visibility.Collapsed;
            // The "EMPTY_FILTER" row carries the no-results control. RefreshSearchList later sets
            // its ElementName to the search text, so that row alone matches when nothing else
            // does.
            ConfigurationParser.SearchItems.Add(new ConfigSearchItem(searchEmpty, "EMPTY_FILTER", "-1", GlobalEnumerations.ConfigurationGenericActions.SEARCH_NO_ELEMENT_FOUND, "", null, "-1", ""));

            searchHelpText = new ConfigSearchHelpText();
            searchHelpText.Visibility = Visibility.Visible;
            // The help row's name and ID are the same string UserFilter puts in place of an empty
            // search, so with nothing typed this row is the only one that matches.
            ConfigurationParser.SearchItems.Add(new ConfigSearchItem(searchHelpText, "@$#%", "@$#%", GlobalEnumerations.ConfigurationGenericActions.SEARCH_NO_ELEMENT_FOUND, "", null, "-1", ""));

            //Assign config search items to search list
            ucConfigSearch.lvSearch.ItemsSource = ConfigurationParser.SearchItems;
            // Results are sorted by ElementNameSort in ascending order. The filter below decides
            // which rows are visible, and this sort orders the ones that remain.
            ucConfigSearch.lvSearch.Items.SortDescriptions.Add(new SortDescription("ElementNameSort", ListSortDirection.Ascending));
            ICollectionView view = CollectionViewSource.GetDefaultView(ucConfigSearch.lvSearch.ItemsSource);
            // Every view.Refresh in RefreshSearchList runs UserFilter once for each item.
            view.Filter = UserFilter;

            // The summary panel receives the same scanner object and plug-in details, so it
            // reflects edits made here without any copying.
            ucConfigSummary.SetScanner(ref DOMScannerObj);
            ucConfigSummary.SetPluginName(DOMPlugin.FullName);
            ucConfigSummary.SetPluginVersion(DOMPlugin.FirmwareDisplayName);
            ucConfigSummary.SetPluginImage(DOMPlugin.Picture);
            ucConfigSummary.SetPluginType(DOMPlugin);

            IndentifyOptionalGroups();
            //if the default is cable basic, we need to show it
            ConfigView = InitialiserScreen;
        }

        /// <summary>
        /// Registers class-level handlers for routed events that bubble up from nested panels. The
        /// four item-selected events share one handler, while dynamic selections use their own
        /// handler because they also carry a menu hash code.
        /// </summary>
        private void GenerateEventHandlers()
        {
            this.AddHandler(ConfigSummary.ChangeItemSelectedEvent, new RoutedEventHandler(OnSummaryMenuLeftChangeItemRequest));
            this.AddHandler(NGNameAndNotesPanel.ChangeItemSelectedEventNAN, new RoutedEventHandler(OnSummaryMenuLeftChangeItemRequest));
            this.AddHandler(NGCableConnectionPanel.ChangeItemSelectedEventCCP, new RoutedEventHandler(OnSummaryMenuLeftChangeItemRequest));
            this.AddHandler(NGScannerParameterPanel.ChangeItemSelectedEventSPP, new RoutedEventHandler(OnSummaryMenuLeftChangeItemRequest));
            this.AddHandler(NGScannerParameterPanel.ChangeItemSelectedEventDynamic, new RoutedEventHandler(OnSummaryMenuLeftChangeItemRequestDynamic));
            this.AddHandler(NGCompositeControls.MasterDynamicEvents.PrimaryRoutedEvent, new RoutedEventHandler(MasterDynamicEventsPrimaryRoutedEvent));
            this.AddHandler(NGCompositeControls.MasterDynamicEvents.ModifyDataRoutedEvent, new RoutedEventHandler(ModifyAndDLDataChangesRoutedEvent));
            this.AddHandler(ConfigButtons.ConfigBottomMenuRoutedEvent, new RoutedEventHandler(ConfigBottomButtonEvent));

            // The search control reports text changes and double-clicks through plain CLR events
            // rather than routed events.
            ucConfigSearch.SearchTextChanged += txtSearchString_TextChanged;
            ucConfigSearch.SearchDoubleClicked += ShowConfigItemContentForSearch;

            // A mouse press on the summary or button bar collapses the search expander through
            // CollapseSearch.
            ucConfigSummary.ControlMouseDown += SubControls_ControlMouseDown;
            ucConfigButtons.ControlMouseDown += SubControls_ControlMouseDown;
        }

        /// <summary>
        /// The setter always calls ShowConfigItemContent, even when the value is unchanged, so
        /// assigning the same screen again re-runs that screen's setup, including its backups.
        /// </summary>
        public GlobalEnumerations.ConfigurationGenericActions ConfigView
        {
            get
            {
                return _ConfigView;
            }
            set
            {
                _ConfigView = value;
                ShowConfigItemContent(value);
            }
        }

        /// <summary>
        /// Read by ShowConfigItemContent for DYNAMIC_SCREEN and rewritten by wizard navigation as
        /// it steps through DynamicContent.
        /// </summary>
        public int SelectedMenuItem
        {
            get
            {
                return _SelectedMenuItem;
            }
            set
            {
                _SelectedMenuItem = value;
            }
        }

        public string SelectedMenuTitle
        {
            get
            {
                return _SelectedMenuTitle;
            }
            set
            {
                _SelectedMenuTitle = value;
            }
        }

        /// <summary>
        /// SetConfigurationSummaryMode runs only through this CLR setter. A binding or a direct
        /// SetValue changes the value without calling it, although CurrentWizardModePropertyChanged
        /// still updates the buttons in either case.
        /// </summary>
        public GlobalEnumerations.ConfigWizardMode CurrentWizardMode
        {
            get
            {
                return (GlobalEnumerations.ConfigWizardMode)GetValue(CurrentWizardModeProperty);
            }

            set
            {
                SetValue(CurrentWizardModeProperty, value);
                SetConfigurationSummaryMode();
            }
        }

        /// <summary>
        /// Runs on every change of the dependency property. ONLINE is passed to the buttons as is,
        /// and any other mode is treated as OFFLINE.
        /// </summary>
        private static void CurrentWizardModePropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            Configuration config = depObj as Configuration;

            if (config != null)
            {
                if (config.CurrentWizardMode == GlobalEnumerations.ConfigWizardMode.ONLINE)
                {
                    config.ucConfigButtons.CurrentWizardMode = GlobalEnumerations.ConfigWizardMode.ONLINE;
                }
                else
                {
                    config.ucConfigButtons.CurrentWizardMode = GlobalEnumerations.ConfigWizardMode.OFFLINE;
                }
            }
        }

        public string ConfigCableTwo
        {
            get
            {
                return _ConfigCableTwo;
            }
            set
            {
                _ConfigCableTwo = value;
            }
        }

        public string ConfigCableThree
        {
            get
            {
                return _ConfigCableThree;
            }
            set
            {
                _ConfigCableThree = value;
            }
        }

        /// <summary>
        /// Raises NGActionRoutedEvent from this control so ancestors can react.
        /// CONFIGURATION_TAB_MODIFIED is raised after nearly every edit to mark the configuration
        /// as changed.
        /// </summary>
        private void RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions GlobalAction)
        {
            NGGlobalActionsRoutedEventArgs Args = new NGGlobalActionsRoutedEventArgs();
            Args.ConfigMenuAction = GlobalAction;
            Args.RoutedEvent = NGGlobalActionsRoutedEvents.NGActionRoutedEvent;
            this.RaiseEvent(Args);
        }

        private void EventDebugOutput(NGDynamicRoutedEventArgs args)
        {
            string message = args.OriginalSource.ToString() + " EventRaised : NewValue = " + args.NewValue +
                             " : OldValue = " + args.PreviousValue + "  {PARAM - " + args.ParamID + "}";
        }

        /// <summary>
        /// Walks up the visual tree one parent at a time and returns true as soon as a
        /// ConfigurationSearch is reached. It returns false at the root or for a source that is not
        /// a DependencyObject.
        /// </summary>
        private static bool IsFromSearchOption(object obj)
        {
            DependencyObject myObj = obj as DependencyObject;
            if (myObj == null) return false;

            if (myObj is ConfigurationSearch)
                return true;

            return IsFromSearchOption(VisualTreeHelper.GetParent(myObj));
        }

        /// <summary>
        /// Modify-data and DL controls store their own changes, so this handler writes nothing and
        /// only signals that the tab is modified.
        /// </summary>
        private void ModifyAndDLDataChangesRoutedEvent(object sender, RoutedEventArgs args)
        {
            //Update Scratch Pad that there are changes.
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CONFIGURATION_TAB_MODIFIED);
        }

        /// <summary>
        /// Central handler for a value change in any generated parameter control. Scan-tone,
        /// preferred-symbol and slowest-decode controls are sent to their own routines and return
        /// early. Every other change runs in this order: 45009 warning, undo backup, model write,
        /// config-option write, dependent parameters, control properties, search sync, then the
        /// modified signal.
        /// </summary>
        private void MasterDynamicEventsPrimaryRoutedEvent(object sender, RoutedEventArgs args)
        {
            Parameter CurrentParameter = new Parameter();
            NGDynamicRoutedEventArgs nodeUIArgs = args as NGDynamicRoutedEventArgs;

            if (nodeUIArgs != null)
            {
                // Default source detection uses only whether the search expander is open. The
                // scan-tone and SDI branches replace it by walking the source's visual tree.
                if (ucConfigSearch.SearchExp.IsExpanded)
                {
                    IsFromSearchBar = true;
                }
                else
                {
                    IsFromSearchBar = false;
                }

                // Scan-tone controls are handled entirely by SetCustomScanToneSettings (which
                // keeps its own backup) and skip the generic variant logic.
                if (nodeUIArgs.UiControlType != null && nodeUIArgs.UiControlType == "SCAN-TONE")
                {
                    if (IsFromSearchOption(nodeUIArgs.OriginalSource))
                    {
                        IsFromSearchBar = true;
                    }
                    else
                    {
                        IsFromSearchBar = false;
                    }
                    SetCustomScanToneSettings(nodeUIArgs);
                    return;
                }

                if (nodeUIArgs.UiControlType != null)
                {
                    // Preferred-symbol controls are handled specially only when they carry an
                    // EnumeratedValue action. Without one they fall through to the generic path
                    // below.
                    if ((nodeUIArgs.UiControlType == "PS-CODE-LIST") ||
                        (nodeUIArgs.UiControlType == "PS-TICK"))
                    {
                        if (null != nodeUIArgs.EnumeratedValue)
                        {
                            PreferredSymbolSettings(nodeUIArgs);
                            return;
                        }
                    }
                }

                // Slowest-decode controls without an EnumeratedValue also fall through to the
                // generic path, but IsFromSearchBar keeps the tree-based value set here.
                if (null != nodeUIArgs.UiControlType && nodeUIArgs.UiControlType == "SLOWEST-IMAGE-CODE-GROUP")
                {
                    if (IsFromSearchOption(nodeUIArgs.OriginalSource))
                    {
                        IsFromSearchBar = true;
                    }
                    else
                    {
                        IsFromSearchBar = false;
                    }

                    if (null != nodeUIArgs.EnumeratedValue)
                    {
                        SetSDICustomSettings(nodeUIArgs);
                        return;
                    }
                }

                // The warning appears once when the value moves away from "0". Example: enable →
                // dialog, Continue → flag set. The next change of this ID, whatever its value,
                // finds the flag set, shows no dialog and clears the flag, so a later enable shows
                // the dialog again.
                if (nodeUIArgs.ParamID == "45009") //Disable 123Scan
                {
                    if (!disableWarningMessageBoxShown)
                    {
                        if (nodeUIArgs.NewValue != "0" && nodeUIArgs.NewValue != nodeUIArgs.PreviousValue)
                        {
                            if (!ShowDisable123ScanWarningDialog())
                            {
                                //Revert to the previous value
                                NGCheckBoxExtended config = nodeUIArgs.OriginalSource as NGCheckBoxExtended;
                                if (config != null)
                                {
                                    // Only the control's display is put back. The return below
                                    // skips the model write, backup and modified signal, so the
                                    // scanner keeps the old value.
                                    config.UpdateDisplayValue(nodeUIArgs.PreviousValue.ToString());
                                }
                                else
                                {
                                    NGRadioList list = nodeUIArgs.OriginalSource as NGRadioList;
                                    if (list != null)
                                    {
                                        list.UpdateDisplayValue(nodeUIArgs.PreviousValue.ToString());
                                    }
                                }
                                return;
                            }
                            disableWarningMessageBoxShown = true;
                        }
                    }
                    else
                    {
                        disableWarningMessageBoxShown = false;
                    }
                }

                //Backup the parameters by saving the first one encountered after SAVE or START only. 
                if (!ParameterCategroyBackup.ContainsKey(nodeUIArgs.ParamID))
                {
                    // Example: a value edited A→B and then B→C stores only the A→B event, so
                    // UndoChanges writes A back.
                    ParameterCategroyBackup.Add(nodeUIArgs.ParamID, nodeUIArgs);
                }

                //Get all parameters and update them.
                if (DOMScannerObj.RawParameterDictionary.ContainsKey(nodeUIArgs.ParamID))
                {
                    // CurrentParameter stays a new empty Parameter when the ID is not a raw
                    // parameter, for example a configuration option, and SetVariants passes that
                    // empty object to its dialog.
                    DOMScannerObj.RawParameterDictionary[nodeUIArgs.ParamID].SetCurrentValue(nodeUIArgs.NewValue);
                    CurrentParameter = DOMScannerObj.RawParameterDictionary[nodeUIArgs.ParamID];
                }

                // On the configuration-options screen the edit is stored here. Option edits made
                // from the search list are stored later in SyncWithSearchBar instead.
                if ((CurrentScreen == GlobalEnumerations.ConfigurationGenericActions.CONFIG_OPTIONS) && !IsFromSearchBar)
                {
                    if (DOMScannerObj.ConfigOptionsDictionary.ContainsKey(nodeUIArgs.ParamID))
                    {
                        DOMScannerObj.ConfigOptionsDictionary[nodeUIArgs.ParamID].SetCurrentValue(nodeUIArgs.NewValue);
                    }
                }

                ////Set Variant values
                SetVariants(nodeUIArgs, CurrentParameter);

                /////Set Control Properties
                SetControlProperties(nodeUIArgs);

                //If source of event is from search bar; sync values to main screen
                SyncWithSearchBar(nodeUIArgs);

                //Update Scratch Pad that there are changes.
                RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CONFIGURATION_TAB_MODIFIED);
            }
        }

        /// <summary>
        /// True after the user confirmed the 45009 warning, and false again after the next change
        /// of that ID. It is not reset by save or cancel.
        /// </summary>
        bool disableWarningMessageBoxShown;

        /// <summary>
        /// Shows the modal warning owned by the main window. It returns true only when the Continue
        /// button closed it, so closing the dialog any other way counts as a refusal.
        /// </summary>
        private bool ShowDisable123ScanWarningDialog()
        {
            //Show warning dialog for this test 
            MessageDialog DialogShowing = new MessageDialog();
            DialogShowing.SetMessageDialogType(GlobalEnumerations.MessageDialogType.DISABLE_123SCAN_WARNING_SAVE_PARAM);
            DialogShowing.Owner = (ApplicationManager.GetManager().MainWindowObject as Window);
            DialogShowing.ShowDialog();
            if (DialogShowing.ActionType == GlobalEnumerations.MessageActionType.CONTINUE_BUTTON)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Refreshes the slowest-decode controls, keeps the search expander open for
        /// search-originated edits, and handles only the EDIT_CODE_TYPES action. Other enumerated
        /// values do nothing beyond the control refresh.
        /// </summary>
        private void SetSDICustomSettings(NGDynamicRoutedEventArgs arguments)
        {
            ConfigurationParser.UpdateSDIControl(arguments.ParamID, IsFromSearchBar);
            if (IsFromSearchBar)
            {
                ucConfigSearch.SetExpander(true);
            }
            MessageDialog MessageToShow = new MessageDialog();
            ConfigPopupDialog ShowConfigPopup = new ConfigPopupDialog();
            // EnumeratedValue is known to be non-null here because the caller checked it before
            // dispatching.
            GlobalEnumerations.SlowestDecodeImageConfigFileAction ActionEnum = (GlobalEnumerations.SlowestDecodeImageConfigFileAction)arguments.EnumeratedValue;
            switch (ActionEnum)
            {
                case GlobalEnumerations.SlowestDecodeImageConfigFileAction.EDIT_CODE_TYPES:
                    ShowConfigPopup.SetDialogDisplayType(GlobalEnumerations.LoadDialogType.SDICODESELECTION, DOMScannerObj.DecodeImageConfiguration);
                    ShowConfigPopup.Owner = (ApplicationManager.GetManager().MainWindowObject as Window);
                    ShowConfigPopup.SetDialogTitle(Properties.NGConfigTabContentRes.SelectSymbologiesFor_Message);
                    ShowConfigPopup.ShowDialog();

                    if (null != ShowConfigPopup.ReturnDataObject)
                    {
                        // The selected code types become a space-separated string that is padded
                        // to the scanner's maximum count. See FillRestOfCodeTypes.
                        string codesAsStr = FillRestOfCodeTypes(ShowConfigPopup);
                        if (!ParameterCategroyBackup.ContainsKey(arguments.ParamID))
                        {
                            ParameterCategroyBackup.Add(arguments.ParamID, arguments);
                        }
                        // The code list is stored in lower case in the raw parameter "1755", not
                        // in the ID of the control that raised the event. The undo backup above is
                        // still keyed by the event's ID.
                        DOMScannerObj.RawParameterDictionary["1755"].SetCurrentValue(codesAsStr.Trim().ToLower());
                        RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CONFIGURATION_TAB_MODIFIED);

                        // Only an NGSDICodeSelectionList source gets its summary text and
                        // changed-from-default marker updated.
                        NGSDICodeSelectionList SDICodeSelectionControl = arguments.OriginalSource as NGSDICodeSelectionList;
                        if (SDICodeSelectionControl != null)
                        {
                            SDICodeSelectionControl.SetCodetypeText(DOMScannerObj.DecodeImageConfiguration.GetStateOfCodeSelection());
                            SDICodeSelectionControl.UpdateDisplayValue(DOMScannerObj.DecodeImageConfiguration.IsSDICodeTypeChanged());
                        }
                    }
                    // This mirror step runs even if the dialog was cancelled, so both views stay
                    // consistent with the current model.
                    if (IsFromSearchBar)
                    {
                        if (DOMScannerObj.RawParameterDictionary.ContainsKey(arguments.ParamID))
                        {
                            Dictionary<string, Parameter> Changes = new Dictionary<string, Parameter>();
                            Changes.Add(arguments.ParamID, DOMScannerObj.RawParameterDictionary[arguments.ParamID]);
                            ConfigurationParser.UpdateUIElementsForVariants(Changes);
                            Changes = null;
                        }
                    }
                    else
                    {
                        // For an edit made on the main screen, the search copy of the same control
                        // is refreshed, but only for raw parameters.
                        ConfigSearchItem FoundItem = ConfigurationParser.SearchItems.FirstOrDefault(a => a.ElementID == arguments.ParamID);
                        if (FoundItem != null)
                        {
                            if (DOMScannerObj.RawParameterDictionary.ContainsKey(arguments.ParamID))
                            {
                                ConfigurationParser.UpdateUIElementsForSearch(FoundItem, false);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the value string from the scanner's selected decode codes and pads it to
        /// MaxAllowedCodeTypes with a stub pair. Example: maximum 5 with 3 codes returned gives
        /// countOfStubs = 2, so the result is the three IDs each followed by a space, then two
        /// stubs. A null return skips padding.
        /// </summary>
        private string FillRestOfCodeTypes(ConfigPopupDialog DialogShowing)
        {
            int countOfStubs = 0;
            StringBuilder sbCodes = new StringBuilder();
            List<string> returnCodeTypes = DialogShowing.ReturnDataObject as List<string>;
            if (returnCodeTypes != null && returnCodeTypes.Count < DOMScannerObj.DecodeImageConfiguration.MaxAllowedCodeTypes)
            {
                countOfStubs = DOMScannerObj.DecodeImageConfiguration.MaxAllowedCodeTypes - returnCodeTypes.Count;
            }
            // The text is built from SelectedDecodeImageCodes after this call, not from the
            // dialog's list, so the stored order and content follow whatever SetSelectedBarcodes
            // keeps.
            DOMScannerObj.DecodeImageConfiguration.SetSelectedBarcodes(returnCodeTypes);
            foreach (DecodeImageType type in DOMScannerObj.DecodeImageConfiguration.SelectedDecodeImageCodes)
            {
                sbCodes.Append(type.ID).Append(" ");
            }

            if (countOfStubs > 0)
            {
                for (int counter = 1; counter <= countOfStubs; counter++)
                {
                    sbCodes.Append("0x1f 0x4e ");
                }
            }
            return sbCodes.ToString();
        }

        /// <summary>
        /// Keeps the two views of a parameter in step. Search-originated edits refresh the main
        /// screens, may open a cable tab and may roll back when the tab limit is hit. Main-screen
        /// edits refresh the matching search row, or recheck code-length controls when the
        /// parameter has no search row.
        /// </summary>
        private void SyncWithSearchBar(NGDynamicRoutedEventArgs arguments)
        {
            if (IsFromSearchBar)
            {
                if (DOMScannerObj.RawParameterDictionary.ContainsKey(arguments.ParamID))
                {
                    Dictionary<string, Parameter> Changes = new Dictionary<string, Parameter>();
                    Changes.Add(arguments.ParamID, DOMScannerObj.RawParameterDictionary[arguments.ParamID]);
                    ConfigurationParser.UpdateUIElementsForVariants(Changes);

                    // The bar-code screen's symbology list shows per-item markers, so it is
                    // redrawn and re-selected after a search edit.
                    if (CurrentScreen == GlobalEnumerations.ConfigurationGenericActions.BAR_CODES)
                    {
                        BarCodeContent.UpdateSymbologyCaretSymbol();
                        BarCodeContent.SetSymbologySelection(arguments.UiControlName);
                    }

                    // A cable tab is considered only when the parameter now differs from its
                    // default. Setting a value back to default never opens a tab.
                    if (DOMScannerObj.RawParameterDictionary[arguments.ParamID].CurrentValue !=
                        DOMScannerObj.RawParameterDictionary[arguments.ParamID].DefaultValue)
                    {
                        // AddCableTab returns at least two entries when the parameter belongs to a
                        // cable. Entries 0 and 1 are handed to the cable selector unchanged.
                        List<string> cableTab = ConfigurationParser.AddCableTab(arguments.ParamID);

                        if (cableTab != null && cableTab.Count >= 2)
                        {
                            //Move this cable to be hooked up in UI.
                            if (!IsCableScreenLoaded())
                            {
                                ShowCableBasicSettings(false);
                                //ShowCableBasicSettings takes over CurrentScreen, so set to previous screen before calling ShuffleScreen
                                ShuffleScreens(CurrentScreen);
                            }
                            // A cable added here is undone like one added on the cable screen.
                            if (null == _ConfiguredCablesBackup)
                                BackCableSettings();
                            // The true argument marks the selection as coming from search.
                            // MaxTabsReached is read immediately afterwards to decide whether the
                            // edit stands.
                            CableBasicContent.ucCableSelector.ucNGCableCombo_SelectCable(cableTab[0], cableTab[1], true);

                            // If the tab limit was reached and the search-limit flag was not yet
                            // set, the flag is set, the model and both views go back to
                            // PreviousValue, and the method returns before the tab is disabled.
                            if (CableBasicContent.ucCableSelector.MaxTabsReached && !CableBasicContent.ucCableSelector.GetSearchMaxTabStatus())
                            {
                                CableBasicContent.ucCableSelector.SetSearchMaxTabStatus(true);
                                DOMScannerObj.RawParameterDictionary[arguments.ParamID].SetCurrentValue(arguments.PreviousValue);
                                Changes = new Dictionary<string, Parameter>();
                                Changes.Add(arguments.ParamID, DOMScannerObj.RawParameterDictionary[arguments.ParamID]);
                                ConfigurationParser.UpdateUIElementsForVariants(Changes);

                                ConfigSearchItem FoundItem = ConfigurationParser.SearchItems.FirstOrDefault(a => a.ElementID == arguments.ParamID);
                                if (FoundItem != null)
                                {
                                    ConfigurationParser.UpdateUIElementsForSearch(FoundItem, false);
                                }
                                return;
                            }
                            // The flag is cleared and the selected cable tab is disabled when the
                            // limit check did not cause the early return above.
                            CableBasicContent.ucCableSelector.SetSearchMaxTabStatus(false);
                            CableBasicContent.ucCableSelector.DisableSelectedCableTabInternal(cableTab[1]);
                        }
                    }
                    Changes = null;
                }
                else
                {
                    // An ID that is not a raw parameter is treated as a configuration option.
                    // Search-originated option edits are stored here, because the CONFIG_OPTIONS
                    // write in the main handler skips them.
                    if (DOMScannerObj.ConfigOptionsDictionary.ContainsKey(arguments.ParamID))
                    {
                        DOMScannerObj.ConfigOptionsDictionary[arguments.ParamID].SetCurrentValue(arguments.NewValue);
                        Dictionary<string, Parameter> Changes = new Dictionary<string, Parameter>();
                        Changes.Add(arguments.ParamID, DOMScannerObj.ConfigOptionsDictionary[arguments.ParamID]);
                        ConfigurationParser.UpdateUIElementsForVariants(Changes);
                        Changes = null;
                    }
                }
            }
            else
            {
                // The search row is found by ElementID. The boolean passed to
                // UpdateUIElementsForSearch tells the parser whether the row is a configuration
                // option.
                ConfigSearchItem FoundItem = ConfigurationParser.SearchItems.FirstOrDefault(a => a.ElementID == arguments.ParamID);
                if (FoundItem != null)
                {
                    //parameter
                    if (DOMScannerObj.RawParameterDictionary.ContainsKey(arguments.ParamID))
                    {
                        ConfigurationParser.UpdateUIElementsForSearch(FoundItem, false);
                    }
                    else if (DOMScannerObj.ConfigOptionsDictionary.ContainsKey(arguments.ParamID))//config option
                    {
                        ConfigurationParser.UpdateUIElementsForSearch(FoundItem, true);
                    }
                }
                else// check if parameter is a code length parameter and not in search bar
                {
                    if (DOMScannerObj.RawParameterDictionary.ContainsKey(arguments.ParamID))
                    {
                        // Code-length parameters may have no search row of their own, so a change
                        // to one is passed to the parser to refresh related length controls.
                        ConfigurationParser.CheckForCodeLengthUpdates(arguments.ParamID);
                    }
                }
            }
        }

        /// <summary>
        /// Applies property rules (enable, visibility and similar) triggered by the new value to
        /// both the main screens and the search copies. Any exception is caught and ignored, so the
        /// rest of the change handler still runs.
        /// </summary>
        private void SetControlProperties(NGDynamicRoutedEventArgs arguments)
        {
            try
            {
                Dictionary<string, GlobalEnumerations.ConfigurablePropertySettings> TmpUpdAttrList = new Dictionary<string, GlobalEnumerations.ConfigurablePropertySettings>();
                TmpUpdAttrList = TriggerParameterSettings.SetControlProperties(arguments.ParamID, arguments.NewValue, ref DOMScannerObj);

                if (null != TmpUpdAttrList)
                {
                    ConfigurationParser.UpdateProperties(TmpUpdAttrList);
                    ConfigurationParser.UpdatePropertiesForSearch(TmpUpdAttrList);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Dependent parameters are processed twice. Rules tied to the old value are applied first,
        /// then rules tied to the new value. Both result sets refresh the main screens and search
        /// rows.
        /// </summary>
        private void SetVariants(NGDynamicRoutedEventArgs arguments, Parameter CurrentParameter)
        {
            /* Essential Task, As this control might be the variant to other control
             * and thus might needs modification of variants also based on the value selected.
             * In process change the values specified here and update the changes back to all
             * VISIBLE and AVAILABLE parameters within the configuration number. This is a client new decision
             * for improved performance, the old condition would scan and match all parameters present 
             * in the RSMScanner's configuration dictionary. */
            Dictionary<string, Parameter> ModifiedParameters = new Dictionary<string, Parameter>();
            // Changes from leaving the old value are applied without a dialog. Only the new-value
            // step below informs the user.
            ModifiedParameters = TriggerParameterSettings.SetParamValues_PrevValue(arguments.ParamID, arguments.PreviousValue, ref DOMScannerObj);
            if (null != ModifiedParameters)
            {
                ConfigurationParser.UpdateUIElementsForVariants(ModifiedParameters);

                foreach (KeyValuePair<string, Parameter> VariantItem in ModifiedParameters)
                {
                    ConfigSearchItem FoundItem = ConfigurationParser.SearchItems.FirstOrDefault(a => a.ElementID == VariantItem.Value.ID);
                    if (FoundItem != null)
                    {
                        ConfigurationParser.UpdateUIElementsForSearch(FoundItem, false);
                    }
                }
            }

            // The dialog listing related changes appears only when this step changed something and
            // the value really differs. Re-selecting the same value updates silently.
            ModifiedParameters = TriggerParameterSettings.SetParamValues_NewValue(arguments.ParamID, arguments.NewValue, ref DOMScannerObj);
            if (null != ModifiedParameters && ModifiedParameters.Count > 0)
            {
                // Search and main-screen edits take the same steps here, refreshing the parser's
                // controls and the search rows and then showing the dialog.
                if (IsFromSearchBar)
                {
                    ConfigurationParser.UpdateUIElementsForVariants(ModifiedParameters);

                    foreach (KeyValuePair<string, Parameter> VariantItem in ModifiedParameters)
                    {
                        ConfigSearchItem FoundItem = ConfigurationParser.SearchItems.FirstOrDefault(a => a.ElementID == VariantItem.Value.ID);
                        if (FoundItem != null)
                        {
                            ConfigurationParser.UpdateUIElementsForSearch(FoundItem, false);
                        }
                    }

                    //Raise event to show MessageDialog. 1) If value changed , show the parameters which have been variant
                    if (arguments.NewValue != arguments.PreviousValue)
                    {
                        MessageDialog MessagesForVariants = new MessageDialog();
                        MessagesForVariants.SetMessageDialogType(GlobalEnumerations.MessageDialogType.RELATED_PARAMETER_UPDATED, CurrentParameter, ModifiedParameters);
                        MessagesForVariants.Owner = (ApplicationManager.GetManager().MainWindowObject as Window);
                        MessagesForVariants.ShowDialog();
                    }
                }

                else
                {
                    ConfigurationParser.UpdateUIElementsForVariants(ModifiedParameters);

                    foreach (KeyValuePair<string, Parameter> VariantItem in ModifiedParameters)
                    {
                        ConfigSearchItem FoundItem = ConfigurationParser.SearchItems.FirstOrDefault(a => a.ElementID == VariantItem.Value.ID);
                        if (FoundItem != null)
                        {
                            ConfigurationParser.UpdateUIElementsForSearch(FoundItem, false);
                        }
                    }

                    //Raise event to show MessageDialog. 1) If value changed , show the parameters which have been variant
                    if (arguments.NewValue != arguments.PreviousValue)
                    {
                        MessageDialog MessagesForVariants = new MessageDialog();
                        MessagesForVariants.SetMessageDialogType(GlobalEnumerations.MessageDialogType.RELATED_PARAMETER_UPDATED, CurrentParameter, ModifiedParameters);
                        MessagesForVariants.Owner = (ApplicationManager.GetManager().MainWindowObject as Window);
                        MessagesForVariants.ShowDialog();
                    }
                }
            }
            ModifiedParameters = null;
        }

        /// <summary>
        /// Handles scan-tone controls fully. It backs up the first event, refreshes the scan-tone
        /// controls on both sides, then acts on the enumerated state. DISABLE does nothing more,
        /// ENABLE may adjust a dependency parameter after confirmation, and any other state shows
        /// an error. With no enumerated state, an error is shown only when both title and text are
        /// non-empty.
        /// </summary>
        private void SetCustomScanToneSettings(NGDynamicRoutedEventArgs arguments)
        {
            if (!ParameterCategroyBackup.ContainsKey(arguments.ParamID))
            {
                ParameterCategroyBackup.Add(arguments.ParamID, arguments);
            }
            ConfigurationParser.UpdateScanToneElements(arguments.ParamID, IsFromSearchBar);
            if (IsFromSearchBar)
            {
                ucConfigSearch.SetExpander(true);
            }

            if (arguments.EnumeratedValue != null)
            {
                switch ((GlobalEnumerations.ScanToneStates)(arguments.EnumeratedValue))
                {
                    case GlobalEnumerations.ScanToneStates.DISABLE:
                        break;

                    case GlobalEnumerations.ScanToneStates.ENABLE://Enable scan tone

                        // ENABLE needs DependencyParameter to hold DependencyParameterVal. When it
                        // already does, nothing else happens. Otherwise the user is asked whether
                        // the dependent values may be changed.
                        if (DOMScannerObj.RawParameterDictionary[arguments.DependencyParameter].CurrentValue.Value.Trim() != arguments.DependencyParameterVal.Trim())
                        {
                            //Raise event to show MessageDialog. 1) save singulation parameter values then apply 2)Do not save.
                            MessageDialog messageSaveCurrent = new MessageDialog();
                            messageSaveCurrent.SetMessageDialogType(GlobalEnumerations.MessageDialogType.SAVECURRENTSINGULATION_FORSCANTONE, arguments.ErrorTitle, arguments.ErrorText);
                            messageSaveCurrent.Owner = (ApplicationManager.GetManager().MainWindowObject as Window);
                            messageSaveCurrent.ShowDialog();
                            if (messageSaveCurrent.ActionType == GlobalEnumerations.MessageActionType.YES_BUTTON)
                            {
                                // The dependency parameter's controls are refreshed only when the
                                // scan-tone helper reports VALID. With any other result the user's
                                // YES has no visible effect.
                                if (ApplicationManager.GetManager().ScanTone.SetDependentParametersForScanTone(arguments.ParamGroup, DOMScannerObj) == GlobalEnumerations.ScanToneStates.VALID)
                                {
                                    if (!string.IsNullOrEmpty(arguments.DependencyParameter))
                                    {
                                        if (DOMScannerObj.RawParameterDictionary.ContainsKey(arguments.DependencyParameter))
                                        {
                                            Dictionary<string, Parameter> tmpParameters = new Dictionary<string, Parameter>();
                                            tmpParameters.Add(DOMScannerObj.RawParameterDictionary[arguments.DependencyParameter].ID, DOMScannerObj.RawParameterDictionary[arguments.DependencyParameter]);
                                            ConfigurationParser.UpdateUIElementsForVariants(tmpParameters);

                                            ConfigSearchItem FoundItem = ConfigurationParser.SearchItems.First(a => a.ElementID == DOMScannerObj.RawParameterDictionary[arguments.DependencyParameter].ID);
                                            if (FoundItem != null)
                                            {
                                                ConfigurationParser.UpdateUIElementsForSearch(FoundItem, false);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    default:
                        //Show error message
                        ShowScanToneError(arguments.ErrorTitle, arguments.ErrorText);
                        break;
                }
            }
            else
            {
                // Comparison is with string.Empty, so empty texts suppress the error dialog.
                if ((arguments.ErrorTitle != string.Empty) && (arguments.ErrorText != string.Empty))
                {
                    ShowScanToneError(arguments.ErrorTitle, arguments.ErrorText);
                }
            }
        }

        /// <summary>
        /// Shows the scan-tone error dialog owned by the main window with the title and text the
        /// control supplied.
        /// </summary>
        private void ShowScanToneError(string title, string text)
        {
            MessageDialog scanToneError = new MessageDialog();
            scanToneError.SetMessageDialogType(GlobalEnumerations.MessageDialogType.SCANTONE_ERROR, title, text);
            scanToneError.Owner = (ApplicationManager.GetManager().MainWindowObject as Window);
            scanToneError.ShowDialog();
        }

        /// <summary>
        /// Handles preferred-symbol actions from the MDF category. Editing the code types or the
        /// criteria opens a popup. Timeout, multicode override and enable changes write the model
        /// and then refresh the raising control and the bar-code screen's marker. Error actions
        /// show a message. The modified signal is raised at the end for every action, even when a
        /// popup was cancelled.
        /// </summary>
        private void PreferredSymbolSettings(NGDynamicRoutedEventArgs arguments)
        {
            MessageDialog MessagesForVariants = new MessageDialog();
            ConfigPopupDialog ShowConfigPopup = new ConfigPopupDialog();
            GlobalEnumerations.PreferredSymbolActions ActionEnum = (GlobalEnumerations.PreferredSymbolActions)arguments.EnumeratedValue;
            switch (ActionEnum)
            {
                case GlobalEnumerations.PreferredSymbolActions.EDIT_CODE_TYPES:
                    ShowConfigPopup.SetDialogDisplayType(GlobalEnumerations.LoadDialogType.PSCODESELECTION, DOMScannerObj.MDFParameterCat);
                    ShowConfigPopup.Owner = (ApplicationManager.GetManager().MainWindowObject as Window);
                    ShowConfigPopup.SetDialogTitle(Properties.NGConfigTabContentRes.SelectCodeTypesForPr_Message);
                    ShowConfigPopup.ShowDialog();

                    if (null != ShowConfigPopup.ReturnDataObject)
                    {
                        //To check the ps code types intially contains any barcodes for future comparison after dialog is closed
                        bool isPSEnabled = DOMScannerObj.MDFParameterCat.PreferredSymbol.SelectedBarcodes.Any();

                        List<string> barCodesSelected = ShowConfigPopup.ReturnDataObject as List<string>;
                        // When the chosen code types do not fit the MDF memory, only the memory
                        // dialog appears. The controls are left as they are, and the outcome of
                        // the failed call is not checked further here.
                        if (DOMScannerObj.MDFParameterCat.SetPreferredSymbolBarcodes(barCodesSelected) == GlobalEnumerations.MDFReturnCodes.MEMORY_EXCEEDED)
                        {
                            ShowPSMemoryExceedDialog(DOMScannerObj.MDFParameterCat.GlobalData);
                        }
                        else
                        {
                            NGCodeTypeList toUpdateDefaultStatus = arguments.OriginalSource as NGCodeTypeList;
                            if (toUpdateDefaultStatus != null)
                            {
                                toUpdateDefaultStatus.SetCodetypeText(DOMScannerObj.MDFParameterCat.SetPreferredSymbolSelection());
                                toUpdateDefaultStatus.UpdateDisplayValue(DOMScannerObj.MDFParameterCat.IsPSCodeTypeChanged());
                                // Multicode override is toggled only when the list goes from empty
                                // to non-empty or from non-empty to empty. Example: empty before
                                // and three codes after gives Toggle(true). Codes before and after
                                // leaves the override alone.
                                if (!isPSEnabled || !DOMScannerObj.MDFParameterCat.PreferredSymbol.SelectedBarcodes.Any())
                                {
                                    toUpdateDefaultStatus.ToggleMulticodeOverride(DOMScannerObj.MDFParameterCat.PreferredSymbol.SelectedBarcodes.Any());
                                }
                            }
                            // BarCodeContent is null until the bar-code screen has been built, and
                            // then there is no marker to update.
                            if (BarCodeContent != null)
                            {
                                BarCodeContent.ucNGVisualComboBox.UpdateDefaultStatusForPreferredSymbol(DOMScannerObj.MDFParameterCat.IsPSSettingChanged()
                                        , !DOMScannerObj.MDFParameterCat.IsPSOptionsDefault());
                            }
                        }
                    }
                    break;

                // The criteria popup receives the whole scanner object rather than the MDF
                // category, and any non-null result refreshes the criteria link and the bar-code
                // marker.
                case GlobalEnumerations.PreferredSymbolActions.EDIT_CRITERIA:
                    ShowConfigPopup.SetDialogDisplayType(GlobalEnumerations.LoadDialogType.PSCRITERIA, DOMScannerObj, null);
                    ShowConfigPopup.Owner = (ApplicationManager.GetManager().MainWindowObject as Window);
                    ShowConfigPopup.ShowDialog();

                    if (null != ShowConfigPopup.ReturnDataObject)
                    {
                        NGLinkItem updateCriteriaStatus = arguments.OriginalSource as NGLinkItem;
                        if (updateCriteriaStatus != null)
                        {
                            updateCriteriaStatus.UpdateDisplayValue(DOMScannerObj.MDFParameterCat.IsPSCriteriaChanged());
                        }
                        if (BarCodeContent != null)
                        {
                            BarCodeContent.ucNGVisualComboBox.UpdateDefaultStatusForPreferredSymbol(DOMScannerObj.MDFParameterCat.IsPSSettingChanged()
                                    , !DOMScannerObj.MDFParameterCat.IsPSOptionsDefault());
                        }
                    }
                    break;

                // NewValue is passed to the message dialog together with the prioritisation
                // resource message.
                case GlobalEnumerations.PreferredSymbolActions.ERROR:
                    MessagesForVariants.SetMessageDialogType(GlobalEnumerations.MessageDialogType.ERROR_INFOMESSAGE, arguments.NewValue, Properties.NGConfigTabContentRes.PreferredSymbolPrio_Message);
                    MessagesForVariants.Owner = (ApplicationManager.GetManager().MainWindowObject as Window);
                    MessagesForVariants.ShowDialog();
                    break;

                // The timeout is shown as changed only when the MDF category accepts it with OK. A
                // rejected value leaves the range box unchanged.
                case GlobalEnumerations.PreferredSymbolActions.TIMEOUT_CHANGED:
                    if (DOMScannerObj.MDFParameterCat.SetPSPrioritizationTime(arguments.NewValue) == GlobalEnumerations.MDFReturnCodes.OK)
                    {
                        NGRangeBox updateStatus = arguments.OriginalSource as NGRangeBox;
                        if (updateStatus != null)
                        {
                            updateStatus.UpdateDisplayValue(arguments.NewValue);
                        }
                        if (BarCodeContent != null)
                        {
                            BarCodeContent.ucNGVisualComboBox.UpdateDefaultStatusForPreferredSymbol(DOMScannerObj.MDFParameterCat.IsPSSettingChanged()
                                    , !DOMScannerObj.MDFParameterCat.IsPSOptionsDefault());
                        }
                    }
                    break;

                // Both actions show an info message built from NewValue and the control's name.
                case GlobalEnumerations.PreferredSymbolActions.ENABLE_PREF_SYMBOL_NO_BARCODE:
                case GlobalEnumerations.PreferredSymbolActions.AIM_ID_DISABLE:
                    MessagesForVariants.SetMessageDialogType(GlobalEnumerations.MessageDialogType.ERROR_INFOMESSAGE, arguments.NewValue, arguments.UiControlName);
                    MessagesForVariants.Owner = (ApplicationManager.GetManager().MainWindowObject as Window);
                    MessagesForVariants.ShowDialog();
                    break;

                // The override is stored first and then the link checkbox shows whether it now
                // differs from default.
                case GlobalEnumerations.PreferredSymbolActions.MULTICODE_OVERRIDE_CHANGED:
                    DOMScannerObj.MDFParameterCat.SetMulticodeOverrideSelection(arguments.NewValue);
                    NGLinkCheckBox updateStatus_Multicodeoverride = arguments.OriginalSource as NGLinkCheckBox;
                    if (updateStatus_Multicodeoverride != null)
                    {
                        updateStatus_Multicodeoverride.UpdateDisplayValue(DOMScannerObj.MDFParameterCat.IsMDFOverrideChanged());
                    }
                    if (BarCodeContent != null)
                    {
                        BarCodeContent.ucNGVisualComboBox.UpdateDefaultStatusForPreferredSymbol(DOMScannerObj.MDFParameterCat.IsPSSettingChanged()
                                , !DOMScannerObj.MDFParameterCat.IsPSOptionsDefault());
                    }
                    break;

                // Turning preferred symbol on or off marks the checkbox with the overall
                // preferred-symbol changed state, not just this flag.
                case GlobalEnumerations.PreferredSymbolActions.ENABLE_DISABLE_CHANGED:
                    DOMScannerObj.MDFParameterCat.SetPreferredSymbol(arguments.NewValue);
                    NGLinkCheckBox updateStatus_PStickbox = arguments.OriginalSource as NGLinkCheckBox;
                    if (updateStatus_PStickbox != null)
                    {
                        updateStatus_PStickbox.UpdateDisplayValue(DOMScannerObj.MDFParameterCat.IsPSSettingChanged());
                    }
                    if (BarCodeContent != null)
                    {
                        BarCodeContent.ucNGVisualComboBox.UpdateDefaultStatusForPreferredSymbol(DOMScannerObj.MDFParameterCat.IsPSSettingChanged()
                                , !DOMScannerObj.MDFParameterCat.IsPSOptionsDefault());
                    }
                    break;
            }
            // Raised for every action, including ERROR and cancelled popups, so the tab is marked
            // modified even when nothing was stored.
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CONFIGURATION_TAB_MODIFIED);
        }

        /// <summary>
        /// Shows the memory-exceeded dialog using the MDF category's Memory value read from
        /// DOMScannerObj.
        /// </summary>
        private void ShowPSMemoryExceedDialog(MDFGlobalData globalData)
        {
            MessageDialog memoryExceededMessage = new MessageDialog();
            memoryExceededMessage.SetMessageDialogType(GlobalEnumerations.MessageDialogType.PREFERRED_SYMBOL_MEMORY_EXCEED, DOMScannerObj.MDFParameterCat.Memory.ToString());
            memoryExceededMessage.Owner = (ApplicationManager.GetManager().MainWindowObject as Window);
            memoryExceededMessage.ShowDialog();
        }

        /// <summary>
        /// Rolls back everything since the last clear. Cables are restored first, because that step
        /// removes the cable parameter from the backup before the parameter loop runs. Parameters
        /// then go back to their first recorded values, the name and notes fields are reloaded, and
        /// modify-data state is restored when a modify-data screen is showing.
        /// </summary>
        private void UndoChanges()
        {
            //change config
            if (null != _ConfiguredCablesBackup)
            {
                UndoCableConfiguration();
            }
            //change parameters
            foreach (NGDynamicRoutedEventArgs ParameterEvent in ParameterCategroyBackup.Values)
            {
                // Example: A→B then B→C leaves the event A→B. Rules for leaving C are applied, A
                // is written, and rules for entering A are applied.
                if (DOMScannerObj.RawParameterDictionary.ContainsKey(ParameterEvent.ParamID))
                {
                    // Undo writes the oldest recorded PreviousValue back for each parameter, and
                    // moves the parameters its dependency rules set along with it.
                    TriggerParameterSettings.SetParamValues_PrevValue(ParameterEvent.ParamID, DOMScannerObj.RawParameterDictionary[ParameterEvent.ParamID].CurrentValue.Value, ref DOMScannerObj);
                    DOMScannerObj.RawParameterDictionary[ParameterEvent.ParamID].SetCurrentValue(ParameterEvent.PreviousValue);
                    TriggerParameterSettings.SetParamValues_NewValue(ParameterEvent.ParamID, ParameterEvent.PreviousValue, ref DOMScannerObj);
                }
                else if (DOMScannerObj.ConfigOptionsDictionary.ContainsKey(ParameterEvent.ParamID))
                {
                    // Configuration options have no dependency rules, so only the value is written
                    // back.
                    DOMScannerObj.ConfigOptionsDictionary[ParameterEvent.ParamID].SetCurrentValue(ParameterEvent.PreviousValue);
                }
            }
            // Puts the scanner's name, notes and version back into the text boxes, which
            // overwrites any unsaved typing.
            SetNameNotesValues();

            // Modify-data state is restored only while one of these four screens is current. From
            // other screens the ADF and MDF backups are not applied.
            if (CurrentScreen == GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA || CurrentScreen == GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_RULE || CurrentScreen == GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX || CurrentScreen == GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_MDF)
            {
                UndoModifyDataConfiguration();
            }
        }
        /// <summary>
        /// Restores ADF and MDF for modify data to their backed-up settings
        /// </summary>
        private void UndoModifyDataConfiguration()
        {
            // Each category restores the state saved by its own Backup call in
            // ShowConfigItemContent, and a missing category is skipped.
            if (DOMScannerObj.ADFParameterCat != null)
            {
                DOMScannerObj.ADFParameterCat.RestoreModifyDataState();
            }
            if (DOMScannerObj.MDFParameterCat != null)
                DOMScannerObj.MDFParameterCat.RestoreMDFDataState();
        }
        /// <summary>
        /// Resotore cable configurations to default
        /// </summary>
        private void UndoCableConfiguration()
        {
            // Slots empty in the backup held no cable before editing, so whatever is in them now
            // gets its group reset to defaults before the slot is cleared. Nothing runs unless the
            // backup holds all four slots.
            for (int index = 0; index < MAX_CABLE_CONFIG_COUNT && _ConfiguredCablesBackup.Count >= MAX_CABLE_CONFIG_COUNT; index++)
            {
                //Check if the cable was previously configured and should in fact be disabled
                if (_ConfiguredCablesBackup[index].Trim().Equals(""))
                {
                    //If so, set cable settings to default
                    DOMScannerObj.SetGroupSettingsToDefault(DOMScannerObj.ConfiguredCables[index]);
                }

                //Restore backed up cable
                DOMScannerObj.ConfiguredCables[index] = _ConfiguredCablesBackup[index];
            }
            // Without a built cable screen the slots are restored but no selector is reloaded.
            if (CableBasicContent != null)
            {
                CableBasicContent.ucCableSelector.SetPreviousRebootDefaultCable();
                CableBasicContent.ucCableSelector.LoadConfiguredCableSettings();
                // "135" is written from the restored slots; the parameter undo must not put back another value.
                CableBasicContent.ucCableSelector.WriteCableParameter();
                ParameterCategroyBackup.Remove(Scanner.CableParameter);
            }
            // Clearing the snapshot makes the next BackCableSettings or search cable edit take a
            // fresh one.
            _ConfiguredCablesBackup = null;
        }

        //This method should be called everytime a save is performed
        //Used to save name notes on Config as needed.
        public void SaveNameAndNotes()
        {
            // Copies the text boxes into the scanner only if the name/notes screen was ever built.
            if (NameNotesContent != null)
            {
                GetNameNotesValues();
            }
            return;
        }
        //Method should be called everytime a save is performed or an abandon action is performed
        //No changes to UI are needed when this method is called
        public void ClearConfigurationStack()
        {
            // Called at the end of ConfigBottomButtonEvent for every button, so Next and Previous
            // also fix the undo baseline.
            ParameterCategroyBackup.Clear();
        }

        /// <summary>
        /// Reassigned to the summary's first ScrollViewer by each scrolling method before use.
        /// </summary>
        private System.Windows.Controls.ScrollViewer sc = new ScrollViewer();

        /// <summary>
        /// Handles a double-click on a search row. The summary is asked to select the row's main
        /// category, and then the built screen scrolls or selects down to the element. Content
        /// fields are null-checked because that screen may not exist yet. Unknown screen kinds do
        /// nothing.
        /// </summary>
        private void ShowConfigItemContentForSearch(GlobalEnumerations.ConfigurationGenericActions ConfigScreenToShow, string ConfigElementTypeToShow, string elementID, string elementSubCat, string elementMainCat)
        {
            ucConfigButtons.IsWizardStart = false;
            ucConfigButtons.IsWizardEnd = false;

            switch (ConfigScreenToShow)
            {
                case GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC:
                    // Only cable parameters that AddCableTab maps to a tab are navigated. Others
                    // are ignored.
                    List<string> cableTab = ConfigurationParser.AddCableTab(elementID);
                    if (cableTab != null && cableTab.Count >= 2)
                    {
                        ucConfigSummary.RaiseCategoryClickEvent(GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC, elementMainCat);
                        //Move this cable to be hooked up in UI.
                        if (CableBasicContent != null)
                        {
                            CableBasicContent.ucCableSelector.ucNGCableCombo_SelectCable(cableTab[0], cableTab[1], false);
                            CableBasicContent.ucCableSelector.BringElementToView(ConfigElementTypeToShow, elementID);
                        }
                    }
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.BAR_CODES:
                    ucConfigSummary.RaiseCategoryClickEvent(GlobalEnumerations.ConfigurationGenericActions.BAR_CODES, elementMainCat);
                    if (BarCodeContent != null)
                    {
                        // On the bar-code screen only the symbology (sub-category) is selected,
                        // and the element ID is not used.
                        BarCodeContent.ucNGVisualComboBox.SetSelection(elementSubCat);
                    }
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.GENERAL:
                    ucConfigSummary.RaiseCategoryClickEvent(GlobalEnumerations.ConfigurationGenericActions.GENERAL, elementMainCat);
                    if (GeneralContent != null)
                    {
                        // Master-detail screens take the sub-category, element type and ID to
                        // select and reveal the element.
                        GeneralContent.ucNGMasterDetail.SetComboSelection(elementSubCat, ConfigElementTypeToShow, elementID);
                    }
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.CONFIG_OPTIONS:
                    ucConfigSummary.RaiseCategoryClickEvent(GlobalEnumerations.ConfigurationGenericActions.CONFIG_OPTIONS, elementMainCat);
                    if (PrintOptionsContent != null)
                    {
                        PrintOptionsContent.ucNGMasterDetail.SetComboSelection(elementSubCat, ConfigElementTypeToShow, elementID);
                    }
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN:
                    ucConfigSummary.RaiseCategoryClickEvent(GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN, elementMainCat);
                    if (DynamicContent != null)
                    {
                        DynamicContent.ucNGMasterDetail.SetComboSelection(elementSubCat, ConfigElementTypeToShow, elementID);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Switches the editor to the requested screen. Leaving name/notes saves those fields
        /// first. Each case updates the summary menu and may back up or reset modify-data state,
        /// sets a formatting mode where one applies, and then shows the screen, building it only
        /// when ShuffleScreens reports it missing.
        /// </summary>
        private void ShowConfigItemContent(GlobalEnumerations.ConfigurationGenericActions ConfigScreenToShow)
        {
            SetFactoryDefault();
            ucConfigButtons.IsWizardStart = false;
            ucConfigButtons.IsWizardEnd = false;
            // CurrentScreen still names the screen being left, so name and notes are saved on any
            // move away from the first wizard step.
            if (CurrentScreen == GlobalEnumerations.ConfigurationGenericActions.SETUP_WIZARD_TOP)
            {
                GetNameNotesValues();
                RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CONFIGURATION_SETUP_WIZARD_END);
            }

            switch (ConfigScreenToShow)
            {
                case GlobalEnumerations.ConfigurationGenericActions.SETUP_WIZARD_TOP:
                    ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.SETUP_WIZARD_TOP,
                        _SelectedMenuItem);
                    ucConfigButtons.IsWizardStart = true;
                    // ShuffleScreens returns false when the screen was never built. The Show*
                    // method then creates it and calls ShuffleScreens again itself.
                    if (!ShuffleScreens(ConfigScreenToShow))
                    {
                        ShowNameNoteSettings();
                    }
                    // Fields are refilled from the scanner on every visit, not only when the
                    // screen is first built.
                    SetNameNotesValues();
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC:
                    // Each visit to the cable screen retakes the cable snapshot, so a Cancel
                    // restores the state from the most recent visit.
                    BackCableSettings();
                    ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC, _SelectedMenuItem);
                    if (!ShuffleScreens(ConfigScreenToShow))
                    {
                        ShowCableBasicSettings(true);
                    }
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.BAR_CODES:
                    ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.BAR_CODES,
                        _SelectedMenuItem);
                    if (!ShuffleScreens(ConfigScreenToShow))
                    {
                        ShowBarCodes();
                    }
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.NA_OR_ALL_FORMAT_SETTINGS:
                    // Clears both prefix/suffix and advanced formatting in the model and unloads
                    // the complex screens, but changes no visible screen.
                    DOMScannerObj.ClearPrefixSuffixSettings();
                    DOMScannerObj.ClearAdvancedFormattingSettings();
                    RemoveComplexScreens();
                    UpdateLandingPageStates();
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA:
                    // The modify-data screen is opened only if ADF, supported DL parsing, MDF or
                    // UDI exists. Otherwise the request does nothing.
                    if ((DOMScannerObj.ADFParameterCat != null) || ((DOMScannerObj.DLParsingParameterCat != null) && (DOMScannerObj.DLParsingParameterCat.IsSupported)) || (DOMScannerObj.MDFParameterCat != null) || (DOMScannerObj.UdiParameterCat != null))
                    {
                        ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA, _SelectedMenuItem);
                        //If we are not on the wizard, show basic ADF Screen instead
                        if (DOMScannerObj.ADFParameterCat != null && DOMScannerObj.IsADFSupported)
                        {
                            DOMScannerObj.ADFParameterCat.BackupModifyDataState();
                        }
                        if (DOMScannerObj.MDFParameterCat != null && DOMScannerObj.IsMDFSupported)
                        {
                            DOMScannerObj.MDFParameterCat.BackupMDFDataState();
                        }

                        // When the basic screen already exists it is just shown again, and the
                        // landing states are refreshed afterwards either way.
                        if (!ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            ShowADFBasic();
                        }
                        UpdateLandingPageStates();
                    }
                    break;

                // Each modify-data variant sets ADFSetting and then lets SetModifyDataMode choose
                // the screen from it. ADVANCED_FORMAT_ONLINE here leads to the rule screen.
                case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_RULE:
                    if (DOMScannerObj.ADFParameterCat != null)
                    {
                        DOMScannerObj.ADFParameterCat.BackupModifyDataState();
                        if (DOMScannerObj.MDFParameterCat != null && DOMScannerObj.IsMDFSupported)
                            DOMScannerObj.MDFParameterCat.BackupMDFDataState();
                        ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_RULE, _SelectedMenuItem);
                        // Rule mode and prefix/suffix exclude each other, so prefix/suffix
                        // settings are cleared when rule mode is chosen.
                        DOMScannerObj.ADFParameterCat.ADFSetting = GlobalEnumerations.DataFormattingSettings.ADVANCED_FORMAT_ONLINE;
                        DOMScannerObj.ClearPrefixSuffixSettings();
                        SetModifyDataMode();
                        UpdateLandingPageStates();
                    }
                    break;

                // DUMB_DATA_FORMAT maps to the basic screen in SetModifyDataMode, and the summary
                // highlights MODIFY_DATA rather than a separate entry.
                case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_DUMB_DATA_FORMATTER:
                    if (DOMScannerObj.ADFParameterCat != null)
                    {
                        ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA, _SelectedMenuItem);
                        DOMScannerObj.ADFParameterCat.BackupModifyDataState();
                        DOMScannerObj.ADFParameterCat.ADFSetting = GlobalEnumerations.DataFormattingSettings.DUMB_DATA_FORMAT;
                        SetModifyDataMode();
                        UpdateLandingPageStates();
                    }
                    break;

                // Prefix/suffix mode clears advanced formatting and unloads the complex screens,
                // so returning to rule mode later builds a fresh rule screen.
                case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX:
                    if (DOMScannerObj.ADFParameterCat != null)
                    {
                        DOMScannerObj.ADFParameterCat.BackupModifyDataState();
                        if (DOMScannerObj.MDFParameterCat != null && DOMScannerObj.IsMDFSupported)
                            DOMScannerObj.MDFParameterCat.BackupMDFDataState();
                        ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX, _SelectedMenuItem);
                        DOMScannerObj.ADFParameterCat.ADFSetting = GlobalEnumerations.DataFormattingSettings.ADVANCED_FORMAT_PREFIX_SUFFIX;
                        // The model is cleared before RemoveComplexScreens unloads the screens
                        // that displayed it.
                        DOMScannerObj.ClearAdvancedFormattingSettings();
                        RemoveComplexScreens();
                        SetModifyDataMode();
                        UpdateLandingPageStates();
                    }
                    break;

                // DATA_EDIT also resolves to the basic screen in SetModifyDataMode.
                case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_DEST:
                    if (DOMScannerObj.ADFParameterCat != null)
                    {
                        DOMScannerObj.ADFParameterCat.BackupModifyDataState();
                        ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_DEST, _SelectedMenuItem);
                        DOMScannerObj.ADFParameterCat.ADFSetting = GlobalEnumerations.DataFormattingSettings.DATA_EDIT;
                        SetModifyDataMode();
                        UpdateLandingPageStates();
                    }
                    break;

                // The MDF screen requires a valid MDF category. Building it can be slow, so the
                // wait cursor is shown until the end of the block.
                case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_MDF:
                    if (DOMScannerObj.MDFParameterCat != null && DOMScannerObj.MDFParameterCat.IsValid)
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        DOMScannerObj.MDFParameterCat.BackupMDFDataState();
                        ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_MDF, _SelectedMenuItem);
                        DOMScannerObj.MDFParameterCat.MDFSetting = GlobalEnumerations.DataFormattingSettings.MDF;
                        DOMScannerObj.ClearPrefixSuffixSettings();
                        // Entering MDF clears prefix/suffix and whatever other scripting
                        // ClearScriptingCapabilities removes for this action.
                        DOMScannerObj.ClearScriptingCapabilities(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_MDF);
                        SetModifyDataMDFMode();
                        UpdateLandingPageStates();
                        Mouse.OverrideCursor = null;
                    }
                    break;


                // MDF_AS_TRANSMITTION_DATA routes to the basic screen in SetModifyDataMDFMode,
                // while the summary still highlights the MDF entry.
                case GlobalEnumerations.ConfigurationGenericActions.MDF_OR_NONE_SETTINGS:
                    if (DOMScannerObj.MDFParameterCat != null && DOMScannerObj.MDFParameterCat.IsValid)
                    {
                        DOMScannerObj.MDFParameterCat.BackupMDFDataState();
                        ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_MDF, _SelectedMenuItem);
                        DOMScannerObj.MDFParameterCat.MDFSetting = GlobalEnumerations.DataFormattingSettings.MDF_AS_TRANSMITTION_DATA;
                        SetModifyDataMDFMode();
                        UpdateLandingPageStates();
                    }
                    break;

                // Setting UNIQUE_DEVICE_IDENTIFIER_ONLINE makes SetUDIParsingMode show the basic
                // screen.
                case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_UDI_DUMB_DATA_FORMATTER:
                    if (DOMScannerObj.UdiParameterCat != null && DOMScannerObj.UdiParameterCat.IsSupported)
                    {
                        ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_UDI_DUMB_DATA_FORMATTER, _SelectedMenuItem);
                        DOMScannerObj.UdiParameterCat.UDISetting = GlobalEnumerations.DataFormattingSettings.UNIQUE_DEVICE_IDENTIFIER_ONLINE;
                        SetUDIParsingMode();
                        UpdateLandingPageStates();
                    }
                    break;

                // Unlike the other UDI case this one keeps the current UDISetting, and it also
                // reverts preferred-symbol settings to default.
                case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_UDI:
                    if (DOMScannerObj.UdiParameterCat != null && DOMScannerObj.UdiParameterCat.IsSupported)
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_UDI, _SelectedMenuItem);
                        DOMScannerObj.ClearPrefixSuffixSettings();
                        DOMScannerObj.ClearScriptingCapabilities(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_UDI);
                        SetUDIParsingMode();
                        UpdateLandingPageStates();
                        // Preferred-symbol reset runs after the UDI screen is shown and raises the
                        // modified signal only when something was not default.
                        ClearPreferredSymbolSettings();
                        Mouse.OverrideCursor = null;
                    }
                    break;

                // DRIVER_LICENSE_ONLINE resolves to the basic screen, and DUMB_DL_DATA_FORMAT in
                // the next case resolves to the DL screen.
                case GlobalEnumerations.ConfigurationGenericActions.DL_PARSE:
                    if (DOMScannerObj.DLParsingParameterCat != null && DOMScannerObj.DLParsingParameterCat.IsSupported)
                    {
                        ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.DL_PARSE, _SelectedMenuItem);
                        DOMScannerObj.DLParsingParameterCat.DLSetting = GlobalEnumerations.DataFormattingSettings.DRIVER_LICENSE_ONLINE;
                        SetDLDataMode();
                        UpdateLandingPageStates();
                    }
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.DL_DATA_FORMATTER:
                    if (DOMScannerObj.DLParsingParameterCat != null && DOMScannerObj.DLParsingParameterCat.IsSupported)
                    {
                        ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.DL_DATA_FORMATTER, _SelectedMenuItem);
                        DOMScannerObj.DLParsingParameterCat.DLSetting = GlobalEnumerations.DataFormattingSettings.DUMB_DL_DATA_FORMAT;
                        DOMScannerObj.ClearPrefixSuffixSettings();
                        SetDLDataMode();
                        UpdateLandingPageStates();
                    }
                    break;

                // General, options, load/print and name/notes screens are plain show-or-build
                // cases with no model changes.
                case GlobalEnumerations.ConfigurationGenericActions.GENERAL:
                    ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.GENERAL,
                        _SelectedMenuItem);
                    if (!ShuffleScreens(ConfigScreenToShow))
                    {
                        ShowGeneralSettings();
                    }
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.CONFIG_OPTIONS:
                    ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.CONFIG_OPTIONS,
                        _SelectedMenuItem);
                    if (!ShuffleScreens(ConfigScreenToShow))
                    {
                        ShowPrintOptionsSettings();
                    }
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.LOAD_PRINT_SETTINGS:
                    ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.LOAD_PRINT_SETTINGS,
                        _SelectedMenuItem);
                    // Marks the last wizard step so the button bar can switch to its end-of-wizard
                    // buttons.
                    ucConfigButtons.IsWizardEnd = true;
                    if (!ShuffleScreens(ConfigScreenToShow))
                    {
                        ShowLoadPrintSettings();
                    }
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.GV_OPTIONAL_ELEMENTS:
                    //No specific view attached to this screen.
                    RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CONFIGURATION_TAB_MODIFIED);
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN:
                    // Without a selected menu hash, the title set by the caller names the screen
                    // and is pushed to the summary. With one, the summary supplies the title for
                    // that hash.
                    if (_SelectedMenuItem <= 0)
                    {
                        _CurrentDynamicScreenTitle = SelectedMenuTitle;
                        ucConfigSummary.SelectedItemTitle = SelectedMenuTitle;
                    }
                    else
                    {
                        _CurrentDynamicScreenTitle = ucConfigSummary.GetItemTitle(_SelectedMenuItem);
                    }

                    ucConfigSummary.SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN, _SelectedMenuItem);
                    // Dynamic screens are looked up by _CurrentDynamicScreenTitle, so the title
                    // must be set before this call.
                    if (!ShuffleScreens(ConfigScreenToShow))
                    {
                        ShowDynamicScreen(_CurrentDynamicScreenTitle);
                    }
                    break;

            }//End of switch
        }

        /// <summary>
        /// Handles bottom button events: Cancel, Previous, Next, Finish
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfigBottomButtonEvent(object sender, RoutedEventArgs e)
        {
            // Dispatches the bottom-bar buttons. Cancel and back-to-configuration undo and report
            // discard, Save and Finish report save, and Next and Previous move through the wizard.
            // Unknown actions report discard. Whatever the button, the undo record is cleared
            // afterwards.
            NGConfigBottomMenuRoutedEventArgs NGEvent = e as NGConfigBottomMenuRoutedEventArgs;
            if (NGEvent != null)
            {
                switch (NGEvent.ConfigButtonAction)
                {
                    case GlobalEnumerations.ConfigurationBottomMenu.PREVIOUS_BUTTON:
                        // Previous saves name/notes before moving, because after the move
                        // CurrentScreen names the new screen.
                        if (CurrentScreen == GlobalEnumerations.ConfigurationGenericActions.SETUP_WIZARD_TOP)
                        {
                            GetNameNotesValues();
                        }
                        WizardMoveBack();
                        break;

                    case GlobalEnumerations.ConfigurationBottomMenu.CANCEL_BUTTON:
                        // The DL parsing control is unhooked before undo so that restoring values
                        // does not feed back into it.
                        if (null != DLContent)
                        {
                            DLContent.ucDLParsing.UnregisterEvents();
                        }
                        // Undo runs before the DL screen is unloaded, and the discard signal
                        // follows last.
                        UndoChanges();
                        // Unloading the DL screen means the next visit builds a new one from the
                        // restored model.
                        ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.DL_DATA_FORMATTER);

                        RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CONFIG_DISCARD_MODIFICATION);
                        break;

                    case GlobalEnumerations.ConfigurationBottomMenu.BACK_TO_CONFIGURATION_BUTTON:
                        if (null != DLContent)
                        {
                            DLContent.ucDLParsing.UnregisterEvents();
                        }
                        UndoChanges();
                        ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.DL_DATA_FORMATTER);

                        RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CONFIG_DISCARD_MODIFICATION);
                        break;

                    case GlobalEnumerations.ConfigurationBottomMenu.FINISH_BUTTON:
                        if (CurrentScreen == GlobalEnumerations.ConfigurationGenericActions.SETUP_WIZARD_TOP)
                        {
                            GetNameNotesValues();
                        }
                        // On save the DL screen is unloaded only if it exists, and then it is
                        // rebuilt on the next visit.
                        if (null != DLContent)
                        {
                            DLContent.ucDLParsing.UnregisterEvents();
                            ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.DL_DATA_FORMATTER);
                        }
                        RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CONFIG_SAVE_MODIFICATION);
                        break;

                    case GlobalEnumerations.ConfigurationBottomMenu.SAVE_BUTTON:
                        if (CurrentScreen == GlobalEnumerations.ConfigurationGenericActions.SETUP_WIZARD_TOP)
                        {
                            GetNameNotesValues();
                        }
                        if (null != DLContent)
                        {
                            DLContent.ucDLParsing.UnregisterEvents();
                            ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.DL_DATA_FORMATTER);
                        }
                        RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CONFIG_SAVE_MODIFICATION);
                        break;

                    case GlobalEnumerations.ConfigurationBottomMenu.NEXT_BUTTON:
                        WizardMoveNext();
                        // After WizardMoveNext, CurrentScreen names the new screen, so this branch
                        // only runs if the move left the user on name/notes. The usual save on
                        // leaving that step happens inside ShowConfigItemContent.
                        if (CurrentScreen == GlobalEnumerations.ConfigurationGenericActions.SETUP_WIZARD_TOP)
                        {
                            GetNameNotesValues();
                        }
                        break;

                    default:
                        RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CONFIG_DISCARD_MODIFICATION);
                        break;
                }
            }

            // Runs for every button, so a later Cancel only undoes edits made after this press.
            ClearConfigurationStack();
        }

        private void SetFactoryDefault()
        {
        }

        /// <summary>
        /// Depth-first search of the visual tree that returns the first element of type T. A
        /// child's whole subtree is searched before its later siblings, the parent itself is not
        /// tested, and null is returned when nothing matches or parent is null.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            T foundChild = null;
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int counter = 0; counter < childrenCount; counter++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, counter);
                T childType = child as T;
                if (childType == null)
                {
                    foundChild = FindChild<T>(child);
                    if (foundChild != null)
                    {
                        break;
                    }
                }
                else
                {
                    foundChild = childType;
                    break;
                }
            }
            return foundChild;
        }

        /// <summary>
        /// Moves forward one step. FullContent maps each fixed screen to its index in the summary
        /// list and DynamicContent maps summary indices to dynamic menu hashes. The next index is
        /// current plus one, and after the move the summary is scrolled to that entry. Any
        /// exception is caught and ignored, so a failed lookup just leaves the user where they
        /// were.
        /// </summary>
        private void WizardMoveNext()
        {
            try
            {
                switch (CurrentScreen)
                {
                    case GlobalEnumerations.ConfigurationGenericActions.SETUP_WIZARD_TOP:
                        if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.SETUP_WIZARD_TOP))
                        {
                            // Example: name/notes at index 0 gives 1, and the screen whose
                            // FullContent value is 1 is shown. If no screen has that index,
                            // FirstOrDefault yields a default pair whose Key is the enum's zero
                            // value.
                            int NextItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.SETUP_WIZARD_TOP] + 1;
                            if (NextItemIndex >= 0)
                            {
                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> NextItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == NextItemIndex);
                                GlobalEnumerations.ConfigurationGenericActions config = NextItem.Key;
                                ShowConfigItemContent(config);
                                // Leaving name/notes by Next raises the wizard-end action a second
                                // time, after the one raised inside ShowConfigItemContent.
                                RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CONFIGURATION_SETUP_WIZARD_END);
                                ForwardAutoScrolling(ucConfigSummary.FullContent[config]);
                            }
                        }
                        break;
                    case GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC:
                        if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC))
                        {
                            int NextItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC] + 1;
                            if (NextItemIndex >= 0)
                            {
                                // After cables, a fixed screen with the next index wins. Otherwise
                                // the first dynamic entry is shown, and the foreach with break
                                // just takes the first pair.
                                if (ucConfigSummary.FullContent.ContainsValue(NextItemIndex))
                                {
                                    KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> NextItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == NextItemIndex);
                                    GlobalEnumerations.ConfigurationGenericActions config = NextItem.Key;
                                    ShowConfigItemContent(config);
                                    ForwardAutoScrolling(ucConfigSummary.FullContent[config]);
                                }
                                else if (ucConfigSummary.DynamicContent.Count != 0)
                                {
                                    foreach (KeyValuePair<int, int> tmp in ucConfigSummary.DynamicContent)
                                    {
                                        SelectedMenuItem = tmp.Value;
                                        ShowConfigItemContent(GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN);
                                        ForwardAutoScrolling(tmp.Key);
                                        break;
                                    }
                                }
                            }
                        }
                        break;

                    case GlobalEnumerations.ConfigurationGenericActions.BAR_CODES:
                        if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.BAR_CODES))
                        {
                            int NextItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.BAR_CODES] + 1;
                            if (NextItemIndex >= 0)
                            {
                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> NextItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == NextItemIndex);
                                GlobalEnumerations.ConfigurationGenericActions config = NextItem.Key;

                                // MODIFY_DATA is never shown directly.
                                // ChooseModifyDataTargetScreen picks rule, prefix/suffix or basic
                                // from the current ADF setting.
                                if (config == GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA)
                                {
                                    ShowConfigItemContent(ChooseModifyDataTargetScreen());
                                    ForwardAutoScrolling(ucConfigSummary.FullContent[config]);
                                }
                                else
                                {
                                    ShowConfigItemContent(config);
                                    ForwardAutoScrolling(ucConfigSummary.FullContent[config]);
                                }
                            }
                        }
                        break;

                    case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA:

                        // From modify data, dynamic screens come first when there are any, and the
                        // index after MODIFY_DATA is used only when there are none.
                        if (ucConfigSummary.DynamicContent.Count != 0)
                        {
                            foreach (KeyValuePair<int, int> tmp in ucConfigSummary.DynamicContent)
                            {
                                SelectedMenuItem = tmp.Value;
                                ShowConfigItemContent(GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN);
                                ForwardAutoScrolling(tmp.Key);
                                break;
                            }
                        }
                        else if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            int NextItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA] + 1;
                            if (NextItemIndex >= 0)
                            {
                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> NextItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == NextItemIndex);
                                GlobalEnumerations.ConfigurationGenericActions config = NextItem.Key;
                                ShowConfigItemContent(config);
                                ForwardAutoScrolling(ucConfigSummary.FullContent[config]);
                            }
                        }
                        break;

                    case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_MDF:
                    case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_RULE:
                    case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_UDI:
                    case GlobalEnumerations.ConfigurationGenericActions.DL_DATA_FORMATTER:


                        // All modify-data variants step forward as if the current screen were
                        // MODIFY_DATA, using its summary index.
                        if (ucConfigSummary.DynamicContent.Count != 0)
                        {
                            foreach (KeyValuePair<int, int> tmp in ucConfigSummary.DynamicContent)
                            {
                                SelectedMenuItem = tmp.Value;
                                ShowConfigItemContent(GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN);
                                ForwardAutoScrolling(tmp.Key);
                                break;
                            }
                        }
                        else if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            int NextItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA] + 1;
                            if (NextItemIndex >= 0)
                            {
                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> NextItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == NextItemIndex);
                                GlobalEnumerations.ConfigurationGenericActions config = NextItem.Key;
                                ShowConfigItemContent(config);
                                ForwardAutoScrolling(ucConfigSummary.FullContent[config]);
                            }
                        }
                        break;

                    case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX:

                        if (ucConfigSummary.DynamicContent.Count != 0)
                        {
                            foreach (KeyValuePair<int, int> tmp in ucConfigSummary.DynamicContent)
                            {
                                SelectedMenuItem = tmp.Value;
                                ShowConfigItemContent(GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN);
                                ForwardAutoScrolling(tmp.Key);
                                break;
                            }
                        }
                        else if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            int NextItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA] + 1;
                            if (NextItemIndex >= 0)
                            {
                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> NextItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == NextItemIndex);
                                GlobalEnumerations.ConfigurationGenericActions config = NextItem.Key;
                                ShowConfigItemContent(config);
                                ForwardAutoScrolling(ucConfigSummary.FullContent[config]);
                            }
                        }
                        break;

                    case GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN:
                        // When no hash is selected, the entry is found by matching titles and
                        // otherwise the first dynamic entry is used. An empty DynamicContent makes
                        // First() throw, and that is caught with a return.
                        if (SelectedMenuItem <= 0)
                        {
                            try
                            {
                                foreach (KeyValuePair<int, int> tmp in ucConfigSummary.DynamicContent)
                                {
                                    if (ucConfigSummary.GetItemTitle(tmp.Value) == SelectedMenuTitle)
                                    {
                                        SelectedMenuItem = tmp.Value;
                                        break;
                                    }
                                }
                                if (SelectedMenuItem <= 0)
                                {
                                    SelectedMenuItem = ucConfigSummary.DynamicContent.First().Value;
                                }
                            }
                            catch
                            {
                                return;
                            }
                        }
                        // count is the 1-based position in DynamicContent. Before the last entry
                        // the next dynamic key (Key + 1) is shown. At the last entry the fixed
                        // screen at Key + 1 is shown if one exists, and otherwise nothing happens.
                        // Dynamic keys are assumed to be consecutive.
                        int count = 0;
                        foreach (KeyValuePair<int, int> dynamicitem in ucConfigSummary.DynamicContent)
                        {
                            count++;
                            if (dynamicitem.Value == SelectedMenuItem && count != ucConfigSummary.DynamicContent.Count)
                            {
                                // Example: the current entry is at key 5 and not last, so
                                // DynamicContent[6] gives the next menu hash, and the summary
                                // scrolls relative to key 5.
                                int UpItemIndex = dynamicitem.Key + 1;
                                SelectedMenuItem = ucConfigSummary.DynamicContent[UpItemIndex];
                                ShowConfigItemContent(GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN);
                                ForwardAutoScrolling(dynamicitem.Key);
                                break;
                            }
                            else if (dynamicitem.Value == SelectedMenuItem && count == ucConfigSummary.DynamicContent.Count && ucConfigSummary.FullContent.ContainsValue(dynamicitem.Key + 1))
                            {

                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> NextItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == dynamicitem.Key + 1);
                                GlobalEnumerations.ConfigurationGenericActions config = NextItem.Key;
                                ShowConfigItemContent(config);
                                ForwardAutoScrolling(ucConfigSummary.FullContent[config]);
                            }
                        }
                        break;

                    case GlobalEnumerations.ConfigurationGenericActions.GENERAL:

                        if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.GENERAL))
                        {
                            int NextItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.GENERAL] + 1;
                            if (NextItemIndex >= 0)
                            {
                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> NextItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == NextItemIndex);
                                GlobalEnumerations.ConfigurationGenericActions config = NextItem.Key;
                                ShowConfigItemContent(config);
                                ForwardAutoScrolling(ucConfigSummary.FullContent[config]);
                            }
                        }
                        break;
                    case GlobalEnumerations.ConfigurationGenericActions.CONFIG_OPTIONS:
                        if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.CONFIG_OPTIONS))
                        {
                            int NextItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.CONFIG_OPTIONS] + 1;
                            if (NextItemIndex >= 0)
                            {
                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> NextItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == NextItemIndex);
                                GlobalEnumerations.ConfigurationGenericActions config = NextItem.Key;
                                ShowConfigItemContent(config);
                                ForwardAutoScrolling(ucConfigSummary.FullContent[config]);
                            }
                        }
                        break;
                    default:
                        break;
                }//End switch
            }
            catch (Exception)
            {

            }//End try catch
        }

        /// <summary>
        /// Scrolls the summary when moving forward. The target item's bounds are measured in the
        /// scroll viewer's coordinates and tested against the viewport minus a 20-pixel band at top
        /// and bottom. An item outside that area below it sets the offset to ViewportHeight −
        /// VerticalOffset, an item outside above it scrolls to the top, and a visible item adds 45
        /// to the current offset.
        /// </summary>
        private void ForwardAutoScrolling(int index)
        {
            sc = FindChild<ScrollViewer>(this.ucConfigSummary);
            // The item's index in spList is its summary index, which is why FullContent values and
            // DynamicContent keys are passed in.
            Rect SummaryRect = ucConfigSummary.spList.Children[index].TransformToAncestor(sc).TransformBounds(new Rect(new Point(0, 0), ucConfigSummary.spList.Children[index].RenderSize));
            if (Rect.Intersect(new Rect(new Point(0, 20), new Point(sc.ViewportWidth, sc.ViewportHeight - 20)), SummaryRect) == Rect.Empty)
            {
                if (SummaryRect.Y >= sc.ViewportHeight - 20)
                {
                    sc.ScrollToVerticalOffset(sc.ViewportHeight - sc.VerticalOffset);
                }
                else
                {
                    sc.ScrollToVerticalOffset(0);
                }
            }
            else
            {
                sc.ScrollToVerticalOffset(sc.VerticalOffset + 45);
            }
        }

        /// <summary>
        /// Backward counterpart of ForwardAutoScrolling. Bounds are measured relative to spList
        /// rather than the scroll viewer, and the band is 20 pixels from the top and 40 from the
        /// bottom. Outside it sets the offset to ViewportHeight − VerticalOffset. Inside it, an
        /// item within ViewportHeight − VerticalOffset scrolls to the top, and otherwise the offset
        /// drops by 45.
        /// </summary>
        private void BackwardAutoScrolling(int index)
        {
            sc = FindChild<ScrollViewer>(this.ucConfigSummary);
            Rect SummaryRect = ucConfigSummary.spList.Children[index].TransformToAncestor(ucConfigSummary.spList).TransformBounds(new Rect(new Point(0, 0), ucConfigSummary.spList.Children[index].RenderSize));
            if (Rect.Intersect(new Rect(new Point(0, 20), new Point(sc.ViewportWidth, sc.ViewportHeight - 40)), SummaryRect) == Rect.Empty)
            {
                sc.ScrollToVerticalOffset(sc.ViewportHeight - sc.VerticalOffset);
            }
            else
            {
                if (SummaryRect.Y <= (sc.ViewportHeight) - sc.VerticalOffset)
                {
                    sc.ScrollToVerticalOffset(0);
                }
                else
                {
                    sc.ScrollToVerticalOffset(sc.VerticalOffset - 45);
                }
            }
        }

        /// <summary>
        /// Maps the ADF setting to the screen Next or Previous should open for MODIFY_DATA.
        /// Prefix/suffix and online advanced formatting have their own screens, and every other
        /// setting, or no ADF category, returns MODIFY_DATA.
        /// </summary>
        private GlobalEnumerations.ConfigurationGenericActions ChooseModifyDataTargetScreen()
        {
            if (DOMScannerObj.ADFParameterCat != null)
            {
                switch (DOMScannerObj.ADFParameterCat.ADFSetting)
                {
                    case GlobalEnumerations.DataFormattingSettings.ADVANCED_FORMAT_PREFIX_SUFFIX:
                        return GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX;
                    case GlobalEnumerations.DataFormattingSettings.ADVANCED_FORMAT_ONLINE:
                        return GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_RULE;
                }
                return GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA;
            }
            else
            {
                return GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA;
            }
        }

        /// <summary>
        /// Moves back one step, mirroring WizardMoveNext with index minus one and
        /// BackwardAutoScrolling. Exceptions are caught and ignored. Name/notes and unlisted
        /// screens have no case, so Previous does nothing there.
        /// </summary>
        private void WizardMoveBack()
        {
            try
            {
                switch (CurrentScreen)
                {
                    case GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC:
                        if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC))
                        {
                            // A check against zero stops the move at the first summary entry.
                            int PrevItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC] - 1;
                            if (PrevItemIndex >= 0)
                            {
                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> PrevItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == PrevItemIndex);
                                GlobalEnumerations.ConfigurationGenericActions config = PrevItem.Key;
                                ShowConfigItemContent(config);
                                BackwardAutoScrolling(ucConfigSummary.FullContent[config]);
                            }
                        }
                        break;
                    case GlobalEnumerations.ConfigurationGenericActions.BAR_CODES:
                        if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.BAR_CODES))
                        {
                            int PrevItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.BAR_CODES] - 1;
                            if (PrevItemIndex >= 0)
                            {
                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> PrevItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == PrevItemIndex);
                                GlobalEnumerations.ConfigurationGenericActions config = PrevItem.Key;
                                ShowConfigItemContent(config);
                                BackwardAutoScrolling(ucConfigSummary.FullContent[config]);
                            }
                        }
                        break;
                    case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA:

                        if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            int PrevItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA] - 1;
                            if (PrevItemIndex >= 0)
                            {
                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> PrevItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == PrevItemIndex);
                                GlobalEnumerations.ConfigurationGenericActions config = PrevItem.Key;
                                ShowConfigItemContent(config);
                                BackwardAutoScrolling(ucConfigSummary.FullContent[config]);
                            }
                        }
                        break;

                    case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_MDF:
                    case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_RULE:
                    case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_UDI:
                    case GlobalEnumerations.ConfigurationGenericActions.DL_DATA_FORMATTER:
                        if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            int PrevItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA] - 1;
                            if (PrevItemIndex >= 0)
                            {
                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> PrevItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == PrevItemIndex);
                                GlobalEnumerations.ConfigurationGenericActions config = PrevItem.Key;
                                ShowConfigItemContent(config);
                                BackwardAutoScrolling(ucConfigSummary.FullContent[config]);
                            }
                        }
                        break;

                    case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX:

                        if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            int PrevItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA] - 1;
                            if (PrevItemIndex >= 0)
                            {
                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> PrevItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == PrevItemIndex);
                                GlobalEnumerations.ConfigurationGenericActions config = PrevItem.Key;
                                ShowConfigItemContent(config);
                                BackwardAutoScrolling(ucConfigSummary.FullContent[config]);
                            }
                        }
                        break;

                    case GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN:

                        // The selected dynamic entry is resolved by hash, then by title, then by
                        // the first entry, exactly as in WizardMoveNext.
                        if (SelectedMenuItem <= 0)
                        {
                            try
                            {
                                foreach (KeyValuePair<int, int> tmp in ucConfigSummary.DynamicContent)
                                {
                                    if (ucConfigSummary.GetItemTitle(tmp.Value) == SelectedMenuTitle)
                                    {
                                        SelectedMenuItem = tmp.Value;
                                        break;
                                    }
                                }
                                if (SelectedMenuItem <= 0)
                                {
                                    SelectedMenuItem = ucConfigSummary.DynamicContent.First().Value;
                                }
                            }
                            catch
                            {
                                return;
                            }
                        }
                        int count = 0;
                        foreach (KeyValuePair<int, int> dynamicitem in ucConfigSummary.DynamicContent)
                        {

                            // From the first dynamic entry, the fixed screen at Key − 1 is shown,
                            // with MODIFY_DATA resolved to its concrete screen. Both inner
                            // branches break, so the loop ends either way.
                            if (dynamicitem.Value == SelectedMenuItem && count == 0)
                            {
                                if (ucConfigSummary.FullContent.ContainsValue(dynamicitem.Key - 1))
                                {
                                    KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> PrevItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == dynamicitem.Key - 1);
                                    GlobalEnumerations.ConfigurationGenericActions config = PrevItem.Key;
                                    if (config == GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA)
                                    {
                                        ShowConfigItemContent(ChooseModifyDataTargetScreen());
                                        BackwardAutoScrolling(ucConfigSummary.FullContent[config]);
                                    }
                                    else
                                    {
                                        ShowConfigItemContent(config);
                                        BackwardAutoScrolling(ucConfigSummary.FullContent[config]);
                                    }
                                    break;
                                }
                                break;
                            }
                            else if (dynamicitem.Value == SelectedMenuItem && count != 0)
                            {
                                // From a later dynamic entry, the previous key is looked up
                                // directly, which assumes consecutive keys.
                                int UpItemIndex = dynamicitem.Key - 1;
                                SelectedMenuItem = ucConfigSummary.DynamicContent[UpItemIndex];
                                ShowConfigItemContent(GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN);
                                BackwardAutoScrolling(dynamicitem.Key);
                                break;
                            }
                            count++;
                        }
                        break;

                    case GlobalEnumerations.ConfigurationGenericActions.GENERAL:

                        // From General, Previous goes to the last dynamic entry when there are
                        // any, because the loop keeps overwriting both the selected hash and its
                        // key until the final pair.
                        if (ucConfigSummary.DynamicContent.Count != 0)
                        {
                            int button = 0;
                            foreach (KeyValuePair<int, int> tmp in ucConfigSummary.DynamicContent)
                            {
                                SelectedMenuItem = tmp.Value;
                                button = tmp.Key;
                            }

                            ShowConfigItemContent(GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN);
                            BackwardAutoScrolling(button);
                        }
                        else if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.GENERAL))
                        {
                            int PrevItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.GENERAL] - 1;
                            if (PrevItemIndex >= 0)
                            {
                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> PrevItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == PrevItemIndex);
                                GlobalEnumerations.ConfigurationGenericActions config = PrevItem.Key;
                                if (config == GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA)
                                {
                                    ShowConfigItemContent(ChooseModifyDataTargetScreen());
                                    BackwardAutoScrolling(ucConfigSummary.FullContent[config]);
                                }
                                else
                                {
                                    ShowConfigItemContent(config);
                                    BackwardAutoScrolling(ucConfigSummary.FullContent[config]);
                                }
                            }
                        }
                        break;
                    case GlobalEnumerations.ConfigurationGenericActions.CONFIG_OPTIONS:
                        if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.CONFIG_OPTIONS))
                        {
                            int PrevItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.CONFIG_OPTIONS] - 1;
                            if (PrevItemIndex >= 0)
                            {
                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> PrevItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == PrevItemIndex);
                                GlobalEnumerations.ConfigurationGenericActions config = PrevItem.Key;
                                ShowConfigItemContent(config);
                                BackwardAutoScrolling(ucConfigSummary.FullContent[config]);
                            }
                        }
                        break;
                    case GlobalEnumerations.ConfigurationGenericActions.LOAD_PRINT_SETTINGS:
                        if (ucConfigSummary.FullContent.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.LOAD_PRINT_SETTINGS))
                        {
                            int PrevItemIndex = ucConfigSummary.FullContent[GlobalEnumerations.ConfigurationGenericActions.LOAD_PRINT_SETTINGS] - 1;
                            if (PrevItemIndex >= 0)
                            {
                                KeyValuePair<GlobalEnumerations.ConfigurationGenericActions, int> PrevItem = ucConfigSummary.FullContent.FirstOrDefault(x => x.Value == PrevItemIndex);
                                GlobalEnumerations.ConfigurationGenericActions config = PrevItem.Key;
                                ShowConfigItemContent(config);
                                BackwardAutoScrolling(ucConfigSummary.FullContent[config]);
                            }
                        }
                        break;
                    default:
                        break;
                }//End switch
            }
            catch (Exception)
            {

            }//End try catch
        }

        private void IndentifyOptionalGroups()
        {
        }

        /// <summary>
        /// Summary and panel selection requests simply set ConfigView, which shows the requested
        /// screen.
        /// </summary>
        private void OnSummaryMenuLeftChangeItemRequest(object sender, RoutedEventArgs e)
        {
            NGConfigChangeItemRoutedEventArgs args = e as NGConfigChangeItemRoutedEventArgs;
            if (args != null)
                ConfigView = args.ChangeItem;
        }

        /// <summary>
        /// The hash must be stored before ConfigView is set, because ShowConfigItemContent reads it
        /// to find the dynamic screen's title.
        /// </summary>
        private void OnSummaryMenuLeftChangeItemRequestDynamic(object sender, RoutedEventArgs e)
        {
            NGConfigChangeItemDynamicRoutedEventArgs args = e as NGConfigChangeItemDynamicRoutedEventArgs;
            if (args != null)
            {
                SelectedMenuItem = args.MenuHashCode;
                ConfigView = args.ChangeItem;
            }

        }

        /// <summary>
        /// True once the cable screen has been built and registered. The search sync uses it so a
        /// cable tab can be opened without visiting the screen.
        /// </summary>
        private bool IsCableScreenLoaded()
        {
            if (LoadedScreens.ContainsKey(GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC))
                return true;
            return false;
        }

        /// <summary>
        /// Shows an already built screen. CurrentScreen is set first, even when the screen is not
        /// loaded and false is returned. When it is loaded, every child of gdParameterEditHolder is
        /// collapsed except the one whose hash code matches, and bar-code screens are refreshed as
        /// they are shown again.
        /// </summary>
        private bool ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions ConfigScreenToShow)
        {
            // Setting CurrentScreen before the existence check lets the Show* methods rely on it
            // already naming the screen they are about to build.
            CurrentScreen = ConfigScreenToShow;
            int CurrentHash = 0;

            if (ConfigScreenToShow == GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN)
            {
                if (!LoadedDynamicScreens.ContainsKey(_CurrentDynamicScreenTitle))
                    return false;

                CurrentHash = LoadedDynamicScreens[_CurrentDynamicScreenTitle];
            }
            else
            {
                if (!LoadedScreens.ContainsKey(ConfigScreenToShow))
                    return false;

                CurrentHash = LoadedScreens[ConfigScreenToShow];
            }

            // Unloaded screens remain children of the grid, and this loop keeps them collapsed
            // because their hash no longer matches any lookup.
            foreach (UIElement ConfigScreen in gdParameterEditHolder.Children)
            {
                if (ConfigScreen.GetHashCode() == CurrentHash)
                {
                    // Bar-code settings may have changed through search or preferred-symbol edits
                    // while the screen was hidden, so its combo lists and markers are redrawn.
                    if (ConfigScreenToShow == GlobalEnumerations.ConfigurationGenericActions.BAR_CODES)
                    {
                        foreach (NGVisualComboBox vc in FindLogicalChildren<NGVisualComboBox>(ConfigScreen))
                        {
                            vc.RefreshSymbologyComboList();
                            if (DOMScannerObj.MDFParameterCat != null && DOMScannerObj.IsMDFSupported)
                            {
                                vc.UpdateDefaultStatusForPreferredSymbol(DOMScannerObj.MDFParameterCat.IsPSSettingChanged()
                                        , !DOMScannerObj.MDFParameterCat.IsPSOptionsDefault());
                            }
                        }

                        // Each code-length box is re-selected from the current values of the range
                        // boxes inside it.
                        foreach (NGCodeLengthBox cl in FindLogicalChildren<NGCodeLengthBox>(ConfigScreen))
                        {
                            List<string> configValue = new List<string>();

                            foreach (NGRangeBox Variables in FindLogicalChildren<NGRangeBox>(cl))
                            {
                                configValue.Add(Variables.CurrentObject.CurrentValue.Value);
                            }

                            cl.SetSelectionForVariants(configValue);
                        }
                    }

                    ConfigScreen.Visibility = Visibility.Visible;
                }
                else
                {
                    ConfigScreen.Visibility = Visibility.Collapsed;
                }
            }
            return true;
        }

        /// <summary>
        /// Lazily yields every logical descendant of type T in depth-first order. A match is
        /// yielded and then searched inside as well, so nested matches are returned too.
        /// Non-DependencyObject children such as strings are skipped. A null root yields nothing.
        /// </summary>
        public static IEnumerable<T> FindLogicalChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                foreach (object obj in LogicalTreeHelper.GetChildren(depObj))
                {
                    if (obj != null && obj is T)
                    {
                        yield return (T)obj;
                    }
                    if (obj is System.Windows.DependencyObject)
                    {
                        foreach (T child in FindLogicalChildren<T>(depObj: (DependencyObject)obj))
                        {
                            yield return child;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The summary receives true for OFFLINE and false for any other mode.
        /// </summary>
        private void SetConfigurationSummaryMode()
        {
            ucConfigSummary.SetMode(CurrentWizardMode == GlobalEnumerations.ConfigWizardMode.OFFLINE);
        }

        /// <summary>
        /// Builds the name/notes screen, stretches it to fill the grid, registers its hash and
        /// shows it. Its fields are filled afterwards by SetNameNotesValues in
        /// ShowConfigItemContent.
        /// </summary>
        private void ShowNameNoteSettings()
        {
            NameNotesContent = new ConfigNameNotesContent();
            NameNotesContent.HorizontalAlignment = HorizontalAlignment.Stretch;
            NameNotesContent.VerticalAlignment = VerticalAlignment.Stretch;
            NameNotesContent.Width = double.NaN;
            NameNotesContent.Height = double.NaN;
            NameNotesContent.Margin = new Thickness(15, 5, 0, 0);
            gdParameterEditHolder.Children.Add(NameNotesContent);
            LoadedScreens.Add(GlobalEnumerations.ConfigurationGenericActions.SETUP_WIZARD_TOP, NameNotesContent.GetHashCode());
            ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.SETUP_WIZARD_TOP);
        }

        private void SetNameNotesValues()
        {
            if (NameNotesContent != null)
            {
                NameNotesContent.txtName.Text = DOMScannerObj.ConfigName;
                NameNotesContent.txtNotes.Text = DOMScannerObj.Notes;
                // Only the first three characters of the version are shown. Example: "1.0.3"
                // displays as "1.0", while a version of three or fewer characters is shown whole.
                if (DOMScannerObj.ConfigFileVersion.Length > 3)
                {
                    NameNotesContent.txtVersion.Text = DOMScannerObj.ConfigFileVersion.Substring(0, 3);
                }
                else
                {
                    NameNotesContent.txtVersion.Text = DOMScannerObj.ConfigFileVersion;
                }
                NameNotesContent.ConfigurationName = DOMScannerObj.ConfigName;
            }
        }

        /// <summary>
        /// Copies the text boxes back into the scanner. A blank name is ignored so the existing
        /// name is kept, notes are trimmed, and the version box is stored exactly as it is.
        /// </summary>
        private void GetNameNotesValues()
        {
            if (NameNotesContent != null)
            {
                if (NameNotesContent.txtName.Text.Trim().Length > 0)
                {
                    DOMScannerObj.ConfigName = NameNotesContent.txtName.Text;
                }
                DOMScannerObj.Notes = NameNotesContent.txtNotes.Text.Trim();
                DOMScannerObj.ConfigFileVersion = NameNotesContent.txtVersion.Text;
            }
        }

        /// <summary>
        /// Builds the cable screen from the CABLE category. The warning is hidden for programmable
        /// cables, the configured cable tabs are loaded and the screen is registered.
        /// showScreenAfterLoad is false when the search sync builds the screen in the background.
        /// </summary>
        private void ShowCableBasicSettings(bool showScreenAfterLoad)
        {
            CableBasicContent = new ConfigCableBasic();
            CableBasicContent.HorizontalAlignment = HorizontalAlignment.Stretch;
            CableBasicContent.VerticalAlignment = VerticalAlignment.Stretch;
            CableBasicContent.Width = double.NaN;
            CableBasicContent.Height = double.NaN;
            CableBasicContent.Margin = new Thickness(15, 5, 0, 0);
            CableBasicContent.ucCableSelector.SetScanner(ref DOMScannerObj);
            // Closing a cable tab goes through this control so the user can confirm before the tab
            // is removed.
            CableBasicContent.ucCableSelector.CloseCableTab += new NGCompositeControls.NGCableTab.CloseCableTabDelegate(ucCableSelector_CloseCableTab);



            for (int counter = 0; counter < DOMScannerObj.ScannerParameters.Count; counter++)
            {
                ParameterGroup ParaGroup = DOMScannerObj.ScannerParameters[counter].Item as ParameterGroup;
                if (ParaGroup != null && ParaGroup.Name.ToUpper() == "CABLE" && ParaGroup.UIType.ToUpper() == "CATEGORY")
                {
                    ConfigurationParser.DOMParser(ParaGroup.Items, ref CableBasicContent.ucCableSelector);

                    if (DOMScannerObj.IsCableProgrammable)
                    {
                        CableBasicContent.ShowWarningMessage(false);
                    }
                }
            }

            // Tabs are loaded after the parameter controls exist, because the tabs host those
            // controls.
            CableBasicContent.ucCableSelector.LoadConfiguredCableSettings();
            gdParameterEditHolder.Children.Add(CableBasicContent);
            LoadedScreens.Add(GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC, CableBasicContent.GetHashCode());
            // Without this call the new screen stays visible on top of the current one, which is
            // why the search sync calls ShuffleScreens itself afterwards.
            if (showScreenAfterLoad)
                ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC);
        }

        /// <summary>
        /// The tab is removed only after YES and only if the cable screen still exists.
        /// </summary>
        private void ucCableSelector_CloseCableTab(int index, string tag)
        {
            MessageDialog CloseTabDialog = new MessageDialog();
            CloseTabDialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.REMOVE_CABLE_TAB);
            CloseTabDialog.Owner = (ApplicationManager.GetManager().MainWindowObject as Window);
            CloseTabDialog.ShowDialog();

            if (CloseTabDialog.ActionType == GlobalEnumerations.MessageActionType.YES_BUTTON && null != CableBasicContent)
            {
                CableBasicContent.ucCableSelector.RemoveCableTab(index, tag);
            }
        }

        /// <summary>
        /// Takes the cable snapshot used by UndoCableConfiguration. It reuses the dictionary when
        /// one exists, clears it, and copies slots 0–3 only if ConfiguredCables holds at least four
        /// entries. With fewer, the backup stays empty and undo skips the slot restore.
        /// </summary>
        private void BackCableSettings()
        {
            if (null == _ConfiguredCablesBackup)
                _ConfiguredCablesBackup = new SortedDictionary<int, string>();

            _ConfiguredCablesBackup.Clear();

            //Copy only contents of the ConfiguredCable list to the backup
            for (int index = 0; index < MAX_CABLE_CONFIG_COUNT && DOMScannerObj.ConfiguredCables.Count >= MAX_CABLE_CONFIG_COUNT; index++)
            {
                _ConfiguredCablesBackup.Add(index, DOMScannerObj.ConfiguredCables[index]);
            }
        }

        /// <summary>
        /// Builds the bar-code screen from the SYMBOLOGIES category, registers it and shows it.
        /// </summary>
        private void ShowBarCodes()
        {
            CurrentScreenSelection = GlobalEnumerations.NGScannerParaTypes.SYMBOLOGIES;
            BarCodeContent = new ConfigBarCodesContent();
            BarCodeContent.Name = "BARCODES";
            BarCodeContent.HorizontalAlignment = HorizontalAlignment.Stretch;
            BarCodeContent.VerticalAlignment = VerticalAlignment.Stretch;
            BarCodeContent.Width = double.NaN;
            BarCodeContent.Height = double.NaN;
            BarCodeContent.Margin = new Thickness(15, 5, 0, 0);

            for (int counter = 0; counter < DOMScannerObj.ScannerParameters.Count; counter++)
            {
                ParameterGroup ParaGroup = DOMScannerObj.ScannerParameters[counter].Item as ParameterGroup;
                if (ParaGroup != null && ParaGroup.Name.ToUpper() == "SYMBOLOGIES"
                                     && (ParaGroup.UIType.ToUpper() == "CATEGORY"))
                {
                    // Every matching group is parsed into the same visual combo box, so several
                    // SYMBOLOGIES groups would all appear in one list.
                    ConfigurationParser.DOMParser(ParaGroup.Items, ref BarCodeContent.ucNGVisualComboBox);
                }
            }
            gdParameterEditHolder.Children.Add(BarCodeContent);
            LoadedScreens.Add(GlobalEnumerations.ConfigurationGenericActions.BAR_CODES, BarCodeContent.GetHashCode());
            ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.BAR_CODES);
        }

        /// <summary>
        /// Builds a dynamic screen from the first group that matches the title. Imaging and
        /// Bluetooth titles are matched through resource strings, and any other CATEGORY group
        /// matches when its Title contains the title. With no match an empty screen is still
        /// registered under the title.
        /// </summary>
        private void ShowDynamicScreen(string title)
        {
            CurrentScreenSelection = GlobalEnumerations.NGScannerParaTypes.DYNAMIC;
            DynamicContent = new ConfigDynamicContent();
            DynamicContent.Name = "DYNAMIC";
            DynamicContent.HorizontalAlignment = HorizontalAlignment.Stretch;
            DynamicContent.VerticalAlignment = VerticalAlignment.Stretch;
            DynamicContent.Width = double.NaN;
            DynamicContent.Height = double.NaN;
            DynamicContent.Margin = new Thickness(15, 5, 0, 0);

            for (int counter = 0; counter < DOMScannerObj.ScannerParameters.Count; counter++)
            {
                ParameterGroup ParaGroup = DOMScannerObj.ScannerParameters[counter].Item as ParameterGroup;
                if (ParaGroup != null)
                {
                    // The title is matched against localized resource text, so the match depends
                    // on the UI language in the same way the titles do.
                    if (title.Contains(Properties.NGConfigTabContentRes.Imaging) && ParaGroup.Name.ToUpper() == "IMAGING" && ParaGroup.UIType.ToUpper() == "CATEGORY")
                    {
                        DynamicContent.tbkDynamicTitle.Text = Properties.NGConfigTabContentRes.ChangeImageSettings;
                        DynamicContent.tbkDynamicDescription.Text = Properties.NGConfigTabContentRes.TheParametersBelowPe_Message1 + "\n" + Properties.NGConfigTabContentRes.ClickOnBlueLinksBelo_Message;
                        _CurrentDynamicScreenTitle = title;
                        ConfigurationParser.DOMParser(ParaGroup.Items, ref DynamicContent.ucNGMasterDetail);
                        break;
                    }
                    else if (title.Contains(Properties.NGConfigTabContentRes.WirelessBluetooth) && ParaGroup.Name.ToUpper() == "BLUETOOTH" && ParaGroup.UIType.ToUpper() == "CATEGORY")
                    {
                        DynamicContent.tbkDynamicTitle.Text = Properties.NGConfigTabContentRes.Wireless;
                        DynamicContent.tbkDynamicDescription.Text = Properties.NGConfigTabContentRes.TheParametersBelowAr_Message1 + "\n" + Properties.NGConfigTabContentRes.ClickOnBlueLinksBelo_Message;
                        _CurrentDynamicScreenTitle = title;
                        ConfigurationParser.DOMParser(ParaGroup.Items, ref DynamicContent.ucNGMasterDetail);
                        break;
                    }
                    else if (ParaGroup.UIType.ToUpper() == "CATEGORY" && ParaGroup.Title.Contains(title))
                    {
                        DynamicContent.tbkDynamicTitle.Text = title;
                        DynamicContent.tbkDynamicDescription.Text = ParaGroup.Description;
                        // In the generic case the stored key becomes the group's full Title, which
                        // may be longer than the requested title.
                        _CurrentDynamicScreenTitle = ParaGroup.Title;
                        ConfigurationParser.DOMParser(ParaGroup.Items, ref DynamicContent.ucNGMasterDetail);
                        break;
                    }
                }
            }
            gdParameterEditHolder.Children.Add(DynamicContent);
            // Dictionary.Add throws if this title is already registered. This method only runs
            // after ShuffleScreens failed to find the title.
            LoadedDynamicScreens.Add(_CurrentDynamicScreenTitle, DynamicContent.GetHashCode());
            ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN);
        }

        /// <summary>
        /// Picks the modify-data screen from the ADF setting. Online advanced formatting opens the
        /// rule screen, prefix/suffix opens its own screen, and every other value, including
        /// unknown ones, opens the basic screen. Nothing happens without an ADF category.
        /// </summary>
        private void SetModifyDataMode()
        {
            if (DOMScannerObj.ADFParameterCat != null)
            {
                switch (DOMScannerObj.ADFParameterCat.ADFSetting)
                {
                    case GlobalEnumerations.DataFormattingSettings.DUMB_EMBEDDED:
                        if (!ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            ShowADFBasic();
                        }
                        break;
                    case GlobalEnumerations.DataFormattingSettings.DUMB_PAYLOAD:
                        if (!ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            ShowADFBasic();
                        }
                        break;
                    case GlobalEnumerations.DataFormattingSettings.ADVANCED_FORMAT_ONLINE:
                        if (!ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_RULE))
                        {
                            ShowADFRule();
                        }
                        break;
                    case GlobalEnumerations.DataFormattingSettings.ADVANCED_FORMAT_PREFIX_SUFFIX:
                        if (!ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX))
                        {
                            ShowADFPrefixSuffix();
                        }
                        break;
                    case GlobalEnumerations.DataFormattingSettings.DATA_EDIT:
                    case GlobalEnumerations.DataFormattingSettings.DUMB_DATA_FORMAT:
                    case GlobalEnumerations.DataFormattingSettings.MDF_AS_TRANSMITTION_DATA:
                        if (!ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            ShowADFBasic();
                        }
                        break;
                    default:
                        if (!ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            ShowADFBasic();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Forgets a built advanced screen by removing its LoadedScreens entry and nulling its
        /// field, so the next visit builds a new one. Its element stays in gdParameterEditHolder,
        /// collapsed. Screens that are not loaded, and other screen kinds, are left alone.
        /// </summary>
        private void ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions ConfigScreenToShow)
        {
            if (LoadedScreens.ContainsKey(ConfigScreenToShow))
            {
                LoadedScreens.Remove(ConfigScreenToShow);

                switch (ConfigScreenToShow)
                {
                    case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA:
                        ADFBasicScreen = null;
                        break;
                    case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_RULE:
                        ADFRuleScreen = null;
                        break;
                    case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX:
                        ADFPrefixSuffix = null;
                        break;
                    case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_MDF:
                        MDFRuleScreen = null;
                        break;
                    case GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_UDI:
                        UDIScreen = null;
                        break;
                    case GlobalEnumerations.ConfigurationGenericActions.DL_DATA_FORMATTER:
                        DLContent = null;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The basic modify-data screen shows the state of the complex formatting options, and this
        /// refreshes it when it exists.
        /// </summary>
        private void UpdateLandingPageStates()
        {
            if (ADFBasicScreen != null)
            {
                ADFBasicScreen.UpdateComplexFormattingStates();
            }
        }

        /// <summary>
        /// Builds the basic modify-data landing screen. The rule and prefix/suffix screens are
        /// unloaded first so they are rebuilt on their next visit. It throws ApplicationException
        /// when there is no scanner object.
        /// </summary>
        private void ShowADFBasic()
        {
            ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_RULE);
            ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX);

            if (DOMScannerObj == null)
            {
                throw new ApplicationException("Scanner object DOM error");
            }

            CurrentScreenSelection = GlobalEnumerations.NGScannerParaTypes.MODIFY_DATA;
            ADFBasicScreen = new ConfigModifyDataContent();
            ADFBasicScreen.Name = "BASICADF";
            ADFBasicScreen.HorizontalAlignment = HorizontalAlignment.Stretch;
            ADFBasicScreen.VerticalAlignment = VerticalAlignment.Stretch;
            ADFBasicScreen.Width = double.NaN;
            ADFBasicScreen.Height = double.NaN;
            ADFBasicScreen.Margin = new Thickness(15, 5, 0, 0);
            ADFBasicScreen.SetGlobalScanner(ref DOMScannerObj, true);
            gdParameterEditHolder.Children.Add(ADFBasicScreen);
            LoadedScreens.Add(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA, ADFBasicScreen.GetHashCode());
            ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA);
        }

        /// <summary>
        /// Builds the prefix/suffix screen after unloading the rule, MDF and DL screens, so those
        /// are rebuilt later from the changed model.
        /// </summary>
        private void ShowADFPrefixSuffix()
        {
            ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_RULE);
            ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_MDF);
            ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.DL_DATA_FORMATTER);

            if (DOMScannerObj == null)
            {
                throw new ApplicationException("Scanner object DOM error");
            }

            CurrentScreenSelection = GlobalEnumerations.NGScannerParaTypes.MODIFY_DATA;
            ADFPrefixSuffix = new ConfigModifyDataPrefixSuffixContent();
            ADFPrefixSuffix.Name = "ADFPREFIXSUFFIX";
            ADFPrefixSuffix.HorizontalAlignment = HorizontalAlignment.Stretch;
            ADFPrefixSuffix.VerticalAlignment = VerticalAlignment.Stretch;
            ADFPrefixSuffix.Width = double.NaN;
            ADFPrefixSuffix.Height = double.NaN;
            ADFPrefixSuffix.Margin = new Thickness(15, 5, 0, 0);
            ADFPrefixSuffix.SetGlobalScanner(ref DOMScannerObj);
            gdParameterEditHolder.Children.Add(ADFPrefixSuffix);
            LoadedScreens.Add(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX, ADFPrefixSuffix.GetHashCode());
            ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX);
        }

        /// <summary>
        /// Builds the ADF rule screen after unloading prefix/suffix, and starts it on rule set 0.
        /// </summary>
        private void ShowADFRule()
        {
            ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX);

            if (DOMScannerObj == null)
            {
                throw new ApplicationException("Scanner object DOM error");
            }

            CurrentScreenSelection = GlobalEnumerations.NGScannerParaTypes.MODIFY_DATA;
            ADFRuleScreen = new ConfigModifyDataCardContent();
            ADFRuleScreen.Name = "ADFRULES";
            ADFRuleScreen.HorizontalAlignment = HorizontalAlignment.Stretch;
            ADFRuleScreen.VerticalAlignment = VerticalAlignment.Stretch;
            ADFRuleScreen.Width = double.NaN;
            ADFRuleScreen.Height = double.NaN;
            ADFRuleScreen.Margin = new Thickness(15, 5, 0, 0);
            ADFRuleScreen.SetGlobalScanner(ref DOMScannerObj);
            ADFRuleScreen.SetDefaultRuleSet(0);
            gdParameterEditHolder.Children.Add(ADFRuleScreen);
            LoadedScreens.Add(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_RULE, ADFRuleScreen.GetHashCode());
            ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_RULE);
        }

        /// <summary>
        /// Picks the MDF-related screen from MDFSetting. MDF opens the MDF rule screen, embedded
        /// and transmission-data modes open the basic screen, and any other value changes nothing.
        /// </summary>
        private void SetModifyDataMDFMode()
        {
            if (DOMScannerObj.MDFParameterCat != null)
            {
                switch (DOMScannerObj.MDFParameterCat.MDFSetting)
                {
                    case GlobalEnumerations.DataFormattingSettings.DUMB_EMBEDDED:
                        if (!ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            ShowADFBasic();
                        }
                        break;
                    case GlobalEnumerations.DataFormattingSettings.MDF:
                        if (!ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_MDF))
                        {
                            ShowMDFRule();
                        }
                        break;
                    case GlobalEnumerations.DataFormattingSettings.MDF_AS_TRANSMITTION_DATA:
                        if (!ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            ShowADFBasic();
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the MDF rule screen starting on rule set 0. It also unloads a built UDI screen,
        /// so at most one of the MDF and UDI screens is registered at any time.
        /// </summary>
        private void ShowMDFRule()
        {
            ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX);

            if (DOMScannerObj == null)
            {
                throw new ApplicationException("Scanner object DOM error");
            }
            CurrentScreenSelection = GlobalEnumerations.NGScannerParaTypes.MDF;
            MDFRuleScreen = new ConfigMDFContent();
            MDFRuleScreen.Name = "MDFFRULES";
            MDFRuleScreen.HorizontalAlignment = HorizontalAlignment.Stretch;
            MDFRuleScreen.VerticalAlignment = VerticalAlignment.Stretch;
            MDFRuleScreen.Width = double.NaN;
            MDFRuleScreen.Height = double.NaN;
            MDFRuleScreen.Margin = new Thickness(15, 5, 0, 0);
            MDFRuleScreen.SetGlobalScanner(ref DOMScannerObj);
            MDFRuleScreen.SetDefaultRuleSet(0);
            gdParameterEditHolder.Children.Add(MDFRuleScreen);
            LoadedScreens.Add(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_MDF, MDFRuleScreen.GetHashCode());

            if (UDIScreen != null)
            {
                LoadedScreens.Remove(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_UDI);
                UDIScreen = null;
            }

            ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_MDF);
        }

        /// <summary>
        /// Lets outside code redraw the MDF rules after changing them. It does nothing while the
        /// MDF screen is not built.
        /// </summary>
        public void UpdateRuleView()
        {
            if (MDFRuleScreen != null)
            {
                MDFRuleScreen.UpdateMDFRuleView();
            }
        }

        /// <summary>
        /// Reverts preferred-symbol settings to default only when they are not default already,
        /// then updates the parser's controls and marks the tab modified. Any exception, including
        /// one from a missing MDF category, is caught and ignored.
        /// </summary>
        private void ClearPreferredSymbolSettings()
        {
            try
            {
                if (!DOMScannerObj.MDFParameterCat.IsPSDefault())
                {
                    if (null != DOMScannerObj)
                    {
                        DOMScannerObj.MDFParameterCat.RevertPreferredSymbolSettingsToDefault();
                    }
                    ConfigurationParser.UpdatePreferredSymbolToDefault();
                    RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CONFIGURATION_TAB_MODIFIED);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Picks the UDI-related screen from UDISetting. Disabled and online modes open the basic
        /// screen, the UDI parsing modes open the UDI screen and show its help message, and other
        /// values change nothing.
        /// </summary>
        private void SetUDIParsingMode()
        {
            if (DOMScannerObj.UdiParameterCat != null && DOMScannerObj.UdiParameterCat.IsSupported)
            {
                switch (DOMScannerObj.UdiParameterCat.UDISetting)
                {
                    case GlobalEnumerations.DataFormattingSettings.DISABLED:
                    case GlobalEnumerations.DataFormattingSettings.UNIQUE_DEVICE_IDENTIFIER_ONLINE:
                        if (!ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            ShowADFBasic();
                        }
                        break;

                    case GlobalEnumerations.DataFormattingSettings.UNIQUE_DEVICE_IDENTIFIER:
                    case GlobalEnumerations.DataFormattingSettings.UNIQUE_DEVICE_IDENTIFIER_PAYLOAD:
                    case GlobalEnumerations.DataFormattingSettings.UDI_UII:
                        if (!ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_UDI))
                        {
                            ShowUDIScreen();
                        }
                        // UDIScreen is non-null here because it was either just built or
                        // registered earlier, and ShowMDFRule nulls it whenever it removes the
                        // registration.
                        UDIScreen.ShowHelpMessage();
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the UDI screen after unloading prefix/suffix. It unloads a built MDF rule screen,
        /// the mirror of ShowMDFRule.
        /// </summary>
        private void ShowUDIScreen()
        {
            ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX);

            CurrentScreenSelection = GlobalEnumerations.NGScannerParaTypes.UDI;
            UDIScreen = new UDIConfigContent();
            UDIScreen.HorizontalAlignment = HorizontalAlignment.Stretch;
            UDIScreen.VerticalAlignment = VerticalAlignment.Stretch;
            UDIScreen.Width = double.NaN;
            UDIScreen.Height = double.NaN;
            UDIScreen.Margin = new Thickness(15, 5, 0, 0);
            UDIScreen.Name = "UDI";
            UDIScreen.SetGlobalScanner(ref DOMScannerObj);
            gdParameterEditHolder.Children.Add(UDIScreen);
            LoadedScreens.Add(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_UDI, UDIScreen.GetHashCode());

            if (MDFRuleScreen != null)
            {
                LoadedScreens.Remove(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_MDF);
                MDFRuleScreen = null;
            }

            ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_UDI);
        }

        /// <summary>
        /// Unloads every advanced screen the scanner supports. DL parsing is also reset to
        /// defaults, because its screen reads the model when it is built.
        /// </summary>
        public void RemoveComplexScreens()
        {
            if (DOMScannerObj.IsDLSupported)
            {
                ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.DL_DATA_FORMATTER);
                NGApplicationManager.ApplicationManager.GetManager().ResetToDefaults(DOMScannerObj.DLParsingParameterCat);
            }
            if (DOMScannerObj.IsADFSupported)
            {
                ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_RULE);
                ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX);
            }
            if (DOMScannerObj.IsMDFSupported)
            {
                ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_MDF);
            }
            if (DOMScannerObj.IsUDISupported)
            {
                ClearAdvancedSettings(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_UDI);
            }
        }

        /// <summary>
        /// Picks the DL-related screen from DLSetting. Dumb DL formatting opens the DL screen,
        /// disabled and online modes open the basic screen, and other values change nothing.
        /// </summary>
        private void SetDLDataMode()
        {
            if (DOMScannerObj.DLParsingParameterCat != null && DOMScannerObj.DLParsingParameterCat.IsSupported)
            {
                switch (DOMScannerObj.DLParsingParameterCat.DLSetting)
                {
                    case GlobalEnumerations.DataFormattingSettings.DISABLED:
                        if (!ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            ShowADFBasic();
                        }
                        break;

                    case GlobalEnumerations.DataFormattingSettings.DUMB_DL_DATA_FORMAT:
                        if (!ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.DL_DATA_FORMATTER))
                        {
                            ShowDLRule();
                        }
                        break;

                    case GlobalEnumerations.DataFormattingSettings.DRIVER_LICENSE_ONLINE:
                        if (!ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA))
                        {
                            ShowADFBasic();
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the DL parsing screen and registers it. Its events are unhooked again on Cancel,
        /// Save, Finish and CheckDLParsingDefaults.
        /// </summary>
        private void ShowDLRule()
        {
            CurrentScreenSelection = GlobalEnumerations.NGScannerParaTypes.DRIVER_LICENSE;
            DLContent = new ConfigDLContent();
            DLContent.HorizontalAlignment = HorizontalAlignment.Stretch;
            DLContent.VerticalAlignment = VerticalAlignment.Stretch;
            DLContent.Width = double.NaN;
            DLContent.Height = double.NaN;
            DLContent.Margin = new Thickness(15, 5, 0, 0);
            DLContent.Name = "DL";
            DLContent.ucDLParsing.SetScanner(ref DOMScannerObj);
            gdParameterEditHolder.Children.Add(DLContent);
            LoadedScreens.Add(GlobalEnumerations.ConfigurationGenericActions.DL_DATA_FORMATTER, DLContent.GetHashCode());
            ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.DL_DATA_FORMATTER);
        }

        /// <summary>
        /// Stores the text and re-filters on every keystroke.
        /// </summary>
        private void txtSearchString_TextChanged(string text)
        {
            SearchString = text;
            RefreshSearchList();
        }

        /// <summary>
        /// A row is kept when its ElementName contains SearchString, ignoring case.
        /// </summary>
        private bool UserFilter(object item)
        {
            //Added second clause to fix issue with Selection Bug. This fix is not the cleanest but will stop selection issues.
            if ((string.IsNullOrEmpty(SearchString)) || (SearchString == GlobalConstants.SEARCH_BAR_DEFAULT_STRING))
            {
                // An empty or default search becomes the help row's key, so only the help row
                // passes the filter. The substitution persists in SearchString.
                SearchString = "@$#%";
            }

            return ((item as ConfigSearchItem).ElementName.IndexOf(SearchString, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// Re-filters the list and switches the no-results row. When nothing real matches, the
        /// empty row's name is set to the search text so the second refresh shows it, and when
        /// there are matches its name is blanked so it drops out. The help toggle is set from
        /// whether real text was searched.
        /// </summary>
        private void RefreshSearchList()
        {
            bool noElementsFound = false;
            ICollectionView view = CollectionViewSource.GetDefaultView(ucConfigSearch.lvSearch.ItemsSource);
            view.Refresh();
            CollectionView myView = view as CollectionView;
            // A single visible row can be the empty row left over from an earlier search. Example:
            // "xyz" found nothing and the row's name became "xyz". Typing "xy" then matches only
            // that row, so this counts as no results.
            if (myView.Count == 1)
            {
                foreach (object obj in myView)
                {
                    ConfigSearchItem searchItems = obj as ConfigSearchItem;
                    if (searchItems.ElementID == "EMPTY_FILTER")
                    {
                        noElementsFound = true;
                    }
                }
            }

            if (SearchEmptyWarning == null)
            {
                foreach (ConfigSearchItem possibleResult in ucConfigSearch.lvSearch.ItemsSource.Cast<ConfigSearchItem>().Where(Item => Item.ElementID == "EMPTY_FILTER"))
                {
                    SearchEmptyWarning = possibleResult;
                    break;
                }
            }

            // No visible rows at all also counts as no results, which shows the empty row on the
            // refresh below.
            if ((myView.Count == 0) || (noElementsFound == true))
            {

                if (SearchEmptyWarning != null)
                {
                    SearchEmptyWarning.ElementName = SearchString;
                    searchEmpty.Visibility = Visibility.Visible;
                    ucConfigSearch.PermHelp(false);
                }
                view.Refresh();
                return;
            }
            if (SearchEmptyWarning != null)
            {
                // With real matches the empty row's name is blanked. An empty name only contains
                // an empty search, which UserFilter never leaves, so the row is filtered out.
                SearchEmptyWarning.ElementName = "";
                searchEmpty.Visibility = Visibility.Collapsed;
                if ((string.IsNullOrEmpty(SearchString)) || (SearchString == "@$#%"))
                {
                    ucConfigSearch.PermHelp(false);
                }
                else
                {
                    ucConfigSearch.PermHelp(true);
                }
            }

            // The filter is applied again so the empty row's new name takes effect.
            view.Refresh();
        }

        /// <summary>
        /// Builds the general screen from every GENERAL CATEGORY group, registers it and shows it.
        /// </summary>
        private void ShowGeneralSettings()
        {
            CurrentScreenSelection = GlobalEnumerations.NGScannerParaTypes.GENERAL;
            GeneralContent = new ConfigGeneralContent();
            GeneralContent.HorizontalAlignment = HorizontalAlignment.Stretch;
            GeneralContent.VerticalAlignment = VerticalAlignment.Stretch;
            GeneralContent.Width = double.NaN;
            GeneralContent.Height = double.NaN;
            GeneralContent.Margin = new Thickness(15, 5, 0, 0);
            GeneralContent.Name = "GENERAL";

            for (int counter = 0; counter < DOMScannerObj.ScannerParameters.Count; counter++)
            {
                ParameterGroup ParaGroup = DOMScannerObj.ScannerParameters[counter].Item as ParameterGroup;
                if (ParaGroup != null && ParaGroup.Name.ToUpper() == "GENERAL"
                    && ParaGroup.UIType.ToUpper() == "CATEGORY")
                {
                    ConfigurationParser.DOMParser(ParaGroup.Items, ref GeneralContent.ucNGMasterDetail);
                }
            }
            gdParameterEditHolder.Children.Add(GeneralContent);
            LoadedScreens.Add(GlobalEnumerations.ConfigurationGenericActions.GENERAL, GeneralContent.GetHashCode());
            ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.GENERAL);
        }

        /// <summary>
        /// Builds the configuration-options screen from all ConfigOptions groups, whatever their
        /// name, registers it and shows it.
        /// </summary>
        private void ShowPrintOptionsSettings()
        {
            CurrentScreenSelection = GlobalEnumerations.NGScannerParaTypes.CONFIG_OPTIONS;
            PrintOptionsContent = new ConfigPrintOptionsContent();
            PrintOptionsContent.HorizontalAlignment = HorizontalAlignment.Stretch;
            PrintOptionsContent.VerticalAlignment = VerticalAlignment.Stretch;
            PrintOptionsContent.Width = double.NaN;
            PrintOptionsContent.Height = double.NaN;
            PrintOptionsContent.Margin = new Thickness(15, 5, 0, 0);
            PrintOptionsContent.Name = "PRINTOPTIONS";

            for (int counter = 0; counter < DOMScannerObj.ConfigOptions.Count; counter++)
            {
                ParameterGroup ParaGroup = DOMScannerObj.ConfigOptions[counter].Item as ParameterGroup;
                if (ParaGroup != null)
                {
                    ConfigurationParser.DOMParser(ParaGroup.Items, ref PrintOptionsContent.ucNGMasterDetail);
                }
            }
            gdParameterEditHolder.Children.Add(PrintOptionsContent);
            LoadedScreens.Add(GlobalEnumerations.ConfigurationGenericActions.CONFIG_OPTIONS, PrintOptionsContent.GetHashCode());
            ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.CONFIG_OPTIONS);
        }

        /// <summary>
        /// Builds the final load-and-print screen. The access level passed to it depends on the
        /// programming barcodes the scanner supports, and the load button is hidden unless the
        /// scanner supports the .NET programming protocol.
        /// </summary>
        private void ShowLoadPrintSettings()
        {
            LoadAndPrint = new ConfigLoadAndPrint(SetButtonAccess());
            LoadAndPrint.HorizontalAlignment = HorizontalAlignment.Stretch;
            LoadAndPrint.VerticalAlignment = VerticalAlignment.Stretch;
            LoadAndPrint.Width = double.NaN;
            LoadAndPrint.Height = double.NaN;
            LoadAndPrint.Margin = new Thickness(15, 5, 0, 0);

            if (!DOMScannerObj.SupportedEProgrammingProtocols.Contains(GlobalEnumerations.EConfigurationProtocols.DOTNET_PROTOCOL))
            {
                LoadAndPrint.btnLoadConfiguration.Visibility = Visibility.Collapsed;
            }


            gdParameterEditHolder.Children.Add(LoadAndPrint);
            LoadedScreens.Add(GlobalEnumerations.ConfigurationGenericActions.LOAD_PRINT_SETTINGS, LoadAndPrint.GetHashCode());
            ShuffleScreens(GlobalEnumerations.ConfigurationGenericActions.LOAD_PRINT_SETTINGS);
        }

        /// <summary>
        /// Access is granted when the scanner supports a 2D programming barcode. With programming
        /// barcodes but none of them 2D, or with none at all, a specific denial is returned. A null
        /// scanner is granted access.
        /// </summary>
        private GlobalEnumerations.SetLoadAndPrintAccess SetButtonAccess()
        {
            if (DOMScannerObj != null)
            {
                if (DOMScannerObj.SupportedProgrammingBarcodeTypes.Count > 0)
                {
                    if (ApplicationManager.GetManager().Is2DBarcodeTypeSupported(DOMScannerObj))
                    {
                        return GlobalEnumerations.SetLoadAndPrintAccess.ACCESS_GRANTED;
                    }
                    else
                    {
                        return GlobalEnumerations.SetLoadAndPrintAccess.ACCESS_DENIED_NO_2D_PROGRAMMING_BARCODES;
                    }
                }
                else
                {
                    return GlobalEnumerations.SetLoadAndPrintAccess.ACCESS_DENIED_NO_SUPPORTED_PROGRAMMING_BARCODES;
                }
            }
            return GlobalEnumerations.SetLoadAndPrintAccess.ACCESS_GRANTED;
        }

        /// <summary>
        /// Scrolls the summary list so that the browse screen
        /// shows the last saved item.
        /// </summary>
        public void ScrollItemToView()
        {
            sc = FindChild<ScrollViewer>(this.ucConfigSummary);
            if (sc != null)
            {
                // Uses the same offset formula as the forward scroll, ViewportHeight −
                // VerticalOffset. Nothing happens if the summary has no ScrollViewer.
                sc.ScrollToVerticalOffset(sc.ViewportHeight - sc.VerticalOffset);
            }
        }

        /// <summary>
        /// On load, the summary scrolls except when the current screen is one of the listed early
        /// wizard screens.
        /// </summary>
        private void ucConfiguration_Loaded(object sender, RoutedEventArgs e)
        {
            if (CurrentScreen != GlobalEnumerations.ConfigurationGenericActions.SETUP_WIZARD_TOP
                && CurrentScreen != GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC
                && CurrentScreen != GlobalEnumerations.ConfigurationGenericActions.BAR_CODES
                && CurrentScreen != GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA
                && CurrentScreen != GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_RULE
                && CurrentScreen != GlobalEnumerations.ConfigurationGenericActions.MODIFY_DATA_PREFIX_SUFFIX
                && CurrentScreen != GlobalEnumerations.ConfigurationGenericActions.DL_DATA_FORMATTER
                && CurrentScreen != GlobalEnumerations.ConfigurationGenericActions.CONFIG_OPTIONS)
            {
                ScrollItemToView();
            }
        }

        /// <summary>
        /// Unhooks the DL parsing control and marks the tab modified when the DL settings differ
        /// from defaults. Nothing happens while the DL screen is not built.
        /// </summary>
        public void CheckDLParsingDefaults()
        {
            if (null != DLContent)
            {
                DLContent.ucDLParsing.UnregisterEvents();
                if (!DLContent.ucDLParsing.DOMScannerObj.DLParsingParameterCat.IsDefault)
                {
                    RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.CONFIGURATION_TAB_MODIFIED);
                }
            }
        }

        /// <summary>
        /// Shows the MDF information dialog owned by the main window.
        /// </summary>
        private void MDFInfo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            MessageDialog MDFInfo = new MessageDialog();
            MDFInfo.SetMessageDialogType(GlobalEnumerations.MessageDialogType.MDF_EDIT_INFO);
            MDFInfo.Owner = (ApplicationManager.GetManager().MainWindowObject as Window);
            MDFInfo.ShowDialog();
        }

        /// <summary>
        /// Collapses the search expander for a click outside the search control. A null visual, for
        /// example from a non-visual source, also collapses it.
        /// </summary>
        public void CollapseSearch(Visual vis)
        {
            if (vis != null)
            {
                if (!(vis.IsDescendantOf(ucConfigSearch)))
                {
                    ucConfigSearch.SetExpander(false);
                }
            }
            else
            {
                ucConfigSearch.SetExpander(false);
            }
        }

        /// <summary>
        /// Forwards mouse presses reported by the summary and button bar to the collapse check.
        /// </summary>
        private void SubControls_ControlMouseDown(Visual vis)
        {
            CollapseSearch(vis);
        }

        /// <summary>
        /// Preview handlers run in the tunnelling phase, so the search collapses before any child
        /// handles the click.
        /// </summary>
        private void ucConfiguration_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Visual vis = e.OriginalSource as Visual;
            CollapseSearch(vis);
        }

        /// <summary>
        /// Same collapse check for presses inside the right-hand frame.
        /// </summary>
        private void gdRightFrame_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Visual vis = e.OriginalSource as Visual;
            CollapseSearch(vis);
        }
    }
}
