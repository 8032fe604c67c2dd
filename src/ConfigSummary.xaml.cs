/*
 * Builds a vertical list of summary panels in spList from a Scanner's parameter groups, then keeps
 * each panel's factory-default status, description text, selection arrow and enabled state in step
 * with the scanner data. SetScanner must run first: it stores the scanner, creates and adds every
 * panel, fills the cable-title cache and runs the first full refresh through
 * UpdateConfigurationSummary. Fixed panels live in fields and in FullContent, while the panels
 * made for other groups are known only through DynamicContent, which maps a child index in spList
 * to that panel's hash code. SetCurrentMenu marks the screen being shown and refreshes the
 * summary. Clicks and child-panel events leave the control as routed events for the host to
 * handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NGSolutionGlobals;
using NGApplicationManager;
using NGConfigTabContent.Properties;
using GlobalEnumerations = NGSolutionGlobals.GlobalEnumerations;
using Extensions = NGSolutionGlobals.Extensions;
using NGHelp;

#pragma warning disable 1591

namespace NGConfigTabContent
{
    /// <summary>
    /// Interaction logic for ConfigSummary.xaml
    /// </summary>
    public partial class ConfigSummary : UserControl
    {
        /// <summary>
        /// Signature of ControlMouseDown; the handler receives the visual under the pointer, taken
        /// from the preview mouse-down's original source.
        /// </summary>
        public delegate void ControlMouseDownDelegate(Visual vis);
        /// <summary>
        /// Chooses which fixed text, or the caller's memory string for Custom, SetModifyDataItems
        /// writes into the modify-data panel.
        /// </summary>
        public enum ModifyDataSettings { None, Add_Enter, Add_Tab, Custom };

        #region Members
        /// <summary>
        /// Scanner model that drives every panel. It is set only by SetScanner, and most methods
        /// here dereference it with no null check, so they throw NullReferenceException if called
        /// earlier.
        /// </summary>
        NGSolutionGlobals.Scanner DOMScannerObj;
        /// <summary>
        /// Holds the last value passed to SetMode; only SetMode reads it.
        /// </summary>
        bool _IsWazardMode = false;
        ScrollViewer sc = new ScrollViewer();
        /// <summary>
        /// Backing field for SelectedItemTitle, which SetCurrentMenu compares with dynamic panel
        /// names when no hash is given.
        /// </summary>
        string _SelectedItemTitle = "";
        string ModifyDataLabel = String.Empty;
        /// <summary>
        /// Maps a cable sub-group Name to its display Title and is filled by CasheCableSettings.
        /// ShowCablesNameText indexes it with cable names, so a name missing here raises
        /// KeyNotFoundException.
        /// </summary>
        private SortedDictionary<string, string> _ConfiguredCablesCashe = null;
        /// <summary>
        /// Always created and added first by CreateLeftButtonIndex, which is why it is used without
        /// null checks.
        /// </summary>
        private NGNameAndNotesPanel _NameAndNotes;
        /// <summary>
        /// Created only when the scanner has a top-level group named CABLE, so every use checks for
        /// null.
        /// </summary>
        private NGCableConnectionPanel _CableConn;
        /// <summary>
        /// Created only when a SYMBOLOGIES group exists; null otherwise.
        /// </summary>
        private NGScannerParameterPanel _ScannerParamSymbologies;
        /// <summary>
        /// Created only when the scanner reports ADF, DL or MDF support. Several paths read it
        /// without a check, so they assume that support.
        /// </summary>
        private NGScannerParameterPanel _ScannerParamModifyData;
        /// <summary>
        /// Created only when a GENERAL group exists; null otherwise.
        /// </summary>
        private NGScannerParameterPanel _ScannerParamGeneral;
        /// <summary>
        /// Always created by CreateLeftButtonIndex and tagged CONFIG PREFERENCES.
        /// </summary>
        private NGScannerParameterPanel _ScannerParamPrintOptions;
        /// <summary>
        /// Always created by CreateLeftButtonIndex. It is visible only in wizard mode, through
        /// ShowIndexes and HideIndexes.
        /// </summary>
        private NGScannerParameterPanel _ScannerParamLoadAndPrint;
        /// <summary>
        /// Key is the panel's index in spList.Children and value is the panel's GetHashCode(). The
        /// hash is the id the host passes back as MenuHash, and the index is used to cast the child
        /// back to NGScannerParameterPanel.
        /// </summary>
        private Dictionary<int, int> _DynamicContent;
        /// <summary>
        /// Maps each fixed panel's action to its index in spList.Children, recorded right after the
        /// panel is added.
        /// </summary>
        private Dictionary<GlobalEnumerations.ConfigurationGenericActions, int> _FullContent;
        private bool _DLSetting;
        #endregion

        #region Properties
        /// <summary>
        /// Replaced with a new, empty dictionary each time CreateLeftButtonIndex runs. Code that
        /// walks it casts spList.Children[pair.Key], so the children must keep the order they were
        /// added in.
        /// </summary>
        public Dictionary<int, int> DynamicContent
        {
            get { return _DynamicContent; }
            set { _DynamicContent = value; }
        }

        public Dictionary<GlobalEnumerations.ConfigurationGenericActions, int> FullContent
        {
            get { return _FullContent; }
            set { _FullContent = value; }
        }

        public bool DLSetting
        {
            get { return _DLSetting; }
            set { _DLSetting = value; }
        }

        /// <summary>
        /// Set by the host. SetCurrentMenu uses it to pick the dynamic panel to disable when the
        /// menu hash is zero or negative.
        /// </summary>
        public string SelectedItemTitle
        {
            get { return _SelectedItemTitle; }
            set { _SelectedItemTitle = value; }
        }

        #endregion

        #region Events
        /// <summary>
        /// Bubbling routed event raised by RaiseChangeItemEvent with
        /// NGConfigChangeItemRoutedEventArgs, whose ChangeItem names the area the user asked for.
        /// </summary>
        public static readonly RoutedEvent ChangeItemSelectedEvent =
        EventManager.RegisterRoutedEvent("ChangeItemSelected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ConfigSummary));

        /// <summary>
        /// Raised from the control's PreviewMouseDown with the visual that was hit; nothing happens
        /// when no handler is attached.
        /// </summary>
        public event ControlMouseDownDelegate ControlMouseDown;

        // Provide CLR accessors for the event
        public event RoutedEventHandler ChangeItemSelected
        {
            add { AddHandler(ChangeItemSelectedEvent, value); }
            remove { RemoveHandler(ChangeItemSelectedEvent, value); }
        }
        #endregion

        #region Constructor

        public ConfigSummary()
        {
            InitializeComponent();
            // Handling the child panels' ChangeItemSelectedEventMD on this control catches it as
            // it bubbles up from any panel inside spList, where it becomes a MODIFYDATA request.
            this.AddHandler(NGScannerParameterPanel.ChangeItemSelectedEventMD, new RoutedEventHandler(OnSummaryMenuLeftChangeItemRequest));
        }
        #endregion

        #region private and protected
        /// <summary>
        /// Forwards a child's request as a MODIFYDATA change only when the scanner has some
        /// data-modification category: ADF, a supported DL-parsing category, MDF or UDI. Otherwise
        /// the request is dropped.
        /// </summary>
        private void OnSummaryMenuLeftChangeItemRequest(object sender, RoutedEventArgs e)
        {
            if (DOMScannerObj.ADFParameterCat != null || (DOMScannerObj.DLParsingParameterCat != null && DOMScannerObj.DLParsingParameterCat.IsSupported) ||
                DOMScannerObj.MDFParameterCat != null || DOMScannerObj.UdiParameterCat != null)
            {
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.MODIFYDATA);
            }
        }
        /// <summary>
        /// Finds the panel in spList whose Tag matches MainCatName, ignoring case, and makes it
        /// raise its own click event. For example, "symbologies" matches the panel tagged
        /// "SYMBOLOGIES". Name-and-notes and not-configured requests do nothing.
        /// </summary>
        public void RaiseCategoryClickEvent(GlobalEnumerations.ConfigurationGenericActions screenRequired, string MainCatName)
        {

            switch (screenRequired)
            {
                #region Cases
                case GlobalEnumerations.ConfigurationGenericActions.FACTORYDEFAULTLASERONLINECLICK:

                    foreach (UIElement Child in spList.Children)
                    {
                        // The test is on the runtime type's full name containing the text; the
                        // `as` check below is what keeps the cast safe.
                        if (Child.GetType().ToString().Contains("NGScannerParameterPanel"))
                        {
                            if ((Child as NGScannerParameterPanel) != null && (Child as NGScannerParameterPanel).Tag.ToString().ToUpper().Equals(MainCatName.ToUpper()))
                            {
                                (Child as NGScannerParameterPanel).RaiseEventCodeBehind(GlobalEnumerations.ConfigurationGenericActions.FACTORYDEFAULTLASERONLINECLICK);
                                // This break leaves only the foreach, so just the first matching
                                // panel is notified; the break after the loop ends the case.
                                break;
                            }
                        }
                    }
                    break;
                case GlobalEnumerations.ConfigurationGenericActions.CONFIGPREFERENCES:
                    foreach (UIElement Child in spList.Children)
                    {
                        if (Child.GetType().ToString().Contains("NGScannerParameterPanel"))
                        {
                            if ((Child as NGScannerParameterPanel) != null && (Child as NGScannerParameterPanel).Tag.ToString().ToUpper().Equals(MainCatName.ToUpper()))
                            {
                                (Child as NGScannerParameterPanel).RaiseEventCodeBehind(GlobalEnumerations.ConfigurationGenericActions.CONFIGPREFERENCES);
                                break;
                            }
                        }
                    }
                    break;
                case GlobalEnumerations.ConfigurationGenericActions.SYMBOLOGIESLINECLICK:
                    foreach (UIElement Child in spList.Children)
                    {
                        if (Child.GetType().ToString().Contains("NGScannerParameterPanel"))
                        {
                            if ((Child as NGScannerParameterPanel) != null && (Child as NGScannerParameterPanel).Tag.ToString().ToUpper().Equals(MainCatName.ToUpper()))
                            {
                                (Child as NGScannerParameterPanel).RaiseEventCodeBehind(GlobalEnumerations.ConfigurationGenericActions.SYMBOLOGIESLINECLICK);
                                break;
                            }
                        }
                    }
                    break;
                case GlobalEnumerations.ConfigurationGenericActions.GENERALLINECLICK:
                    foreach (UIElement Child in spList.Children)
                    {
                        if (Child.GetType().ToString().Contains("NGScannerParameterPanel"))
                        {
                            if ((Child as NGScannerParameterPanel) != null && (Child as NGScannerParameterPanel).Tag.ToString().ToUpper().Equals(MainCatName.ToUpper()))
                            {
                                (Child as NGScannerParameterPanel).RaiseEventCodeBehind(GlobalEnumerations.ConfigurationGenericActions.GENERALLINECLICK);
                                break;
                            }
                        }
                    }
                    break;
                case GlobalEnumerations.ConfigurationGenericActions.CABLECONNECTIONSLINECLICK:
                    foreach (UIElement Child in spList.Children)
                    {
                        // Cable panels are matched the same way, but their RaiseEventCodeBehind
                        // takes no action argument.
                        if (Child.GetType().ToString().Contains("NGCableConnectionPanel"))
                        {
                            if ((Child as NGCableConnectionPanel) != null && (Child as NGCableConnectionPanel).Tag.ToString().ToUpper().Equals(MainCatName.ToUpper()))
                            {
                                (Child as NGCableConnectionPanel).RaiseEventCodeBehind();
                                break;
                            }
                        }
                    }
                    break;
                // These two actions have no panel to notify.
                case GlobalEnumerations.ConfigurationGenericActions.NAMEANDNOTES:
                    break;
                case GlobalEnumerations.ConfigurationGenericActions.NOTCONFIGURED:
                    break;
                #endregion

            }
        }

        /// <summary>
        /// Refresh sequence for a newly shown screen. Every panel is enabled again and every arrow
        /// hidden, the help state is reset to the main default, and then the panel for ScreenShown
        /// is disabled to mark it current and the help state is set for that screen. The final
        /// UpdateConfigurationSummary redraws all status texts.
        /// </summary>
        public void SetCurrentMenu(GlobalEnumerations.ConfigurationGenericActions ScreenShown, int MenuHash)
        {
            EnableAllMenuItems();
            HideaCategoryArrowHeads();

            // Setting the main help state first means any case below that sets none, such as
            // default, the dynamic case or a missing optional panel, leaves help at the main
            // screen state.
            CreateHelpBinder();

            switch (ScreenShown)
            {
                case GlobalEnumerations.ConfigurationGenericActions.NAMEANDNOTES:
                    {
                        // No null check is needed because CreateLeftButtonIndex always creates
                        // this panel.
                        _NameAndNotes.EnableItems(false);
                        NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, HelpScreenState.CENNAandNotes);

                        break;
                    }
                case GlobalEnumerations.ConfigurationGenericActions.CABLECONNECTIONSLINECLICK:
                    {
                        if (_CableConn != null)
                        {
                            _CableConn.EnableItems(false);
                            NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, HelpScreenState.CENCableConnections);
                        }

                        break;
                    }
                case GlobalEnumerations.ConfigurationGenericActions.SYMBOLOGIESLINECLICK:
                    {
                        if (_ScannerParamSymbologies != null)
                        {
                            _ScannerParamSymbologies.EnableItems(false);
                            NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, HelpScreenState.CENSymbologies);
                        }

                        break;
                    }
                case GlobalEnumerations.ConfigurationGenericActions.MODIFYDATA:
                    {
                        if (_ScannerParamModifyData != null)
                        {
                            _ScannerParamModifyData.EnableItems(false);
                            NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, HelpScreenState.CENModifyData);
                        }

                        break;
                    }
                case GlobalEnumerations.ConfigurationGenericActions.MODIFYDATALINECLICK:
                    {
                        if (_ScannerParamModifyData != null)
                        {
                            _ScannerParamModifyData.EnableItems(false);
                            NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, HelpScreenState.CENModifyData);
                        }

                        break;
                    }
                // MODIFYDATACLICK, DATALOGICDEFAULT and PSADAPTINVOICE all disable the modify-data
                // panel; they differ only in the help state they select.
                case GlobalEnumerations.ConfigurationGenericActions.MODIFYDATACLICK:
                    {
                        if (_ScannerParamModifyData != null)
                        {
                            _ScannerParamModifyData.EnableItems(false);
                            NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, HelpScreenState.CENLowDensity);
                        }

                        break;
                    }
                case GlobalEnumerations.ConfigurationGenericActions.DATALOGICDEFAULT:
                    {
                        if (_ScannerParamModifyData != null)
                        {
                            _ScannerParamModifyData.EnableItems(false);
                            NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, HelpScreenState.CENMediumDensity);
                        }

                        break;
                    }

                case GlobalEnumerations.ConfigurationGenericActions.PSADAPTINVOICE:
                    {
                        if (_ScannerParamModifyData != null)
                        {
                            _ScannerParamModifyData.EnableItems(false);
                            NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, HelpScreenState.CENHighDensity);
                        }

                        break;
                    }
                case GlobalEnumerations.ConfigurationGenericActions.GENERALLINECLICK:
                    {
                        if (_ScannerParamGeneral != null)
                        {
                            _ScannerParamGeneral.EnableItems(false);
                            NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, HelpScreenState.CENGeneral);
                        }

                        break;
                    }
                case GlobalEnumerations.ConfigurationGenericActions.CONFIGPREFERENCES:
                    {
                        // The print-options panel always exists once SetScanner has run, so there
                        // is no null check.
                        _ScannerParamPrintOptions.EnableItems(false);
                        NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, HelpScreenState.CENPrintOptions);

                        break;
                    }
                // Both actions fall through to the same block, which disables the modify-data
                // panel and selects the imaging-and-Bluetooth help state.
                case GlobalEnumerations.ConfigurationGenericActions.DYNAMICLINECLICK:
                case GlobalEnumerations.ConfigurationGenericActions.NOTCONFIGURED:
                    {
                        if (_ScannerParamModifyData != null)
                        {
                            _ScannerParamModifyData.EnableItems(false);
                            NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, HelpScreenState.CENImagingAndBluetooth);
                        }

                        break;
                    }
                case GlobalEnumerations.ConfigurationGenericActions.CONFIGANDPRINT:
                    {
                        _ScannerParamLoadAndPrint.EnableItems(false);
                        NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, HelpScreenState.CENLoadAndPrint);

                        break;
                    }
                // Disables dynamic panels. With MenuHash 0 or less, a panel is chosen when its
                // item name equals SelectedItemTitle; otherwise it is chosen when its stored hash
                // equals MenuHash. Every match is disabled, not only the first.
                case GlobalEnumerations.ConfigurationGenericActions.FACTORYDEFAULTLASERONLINECLICK:
                    {
                        foreach (KeyValuePair<Int32, Int32> pair in DynamicContent)
                        {
                            if (MenuHash <= 0)
                            {
                                NGScannerParameterPanel ParamPanel = new NGScannerParameterPanel();
                                // DynamicContent keys are the indexes of NGScannerParameterPanel
                                // children added by CreateLeftButtonIndex, so this cast holds as
                                // long as spList's children keep that order.
                                ParamPanel = (NGScannerParameterPanel)spList.Children[pair.Key];
                                if (ParamPanel.GetItemName() == SelectedItemTitle)
                                {
                                    ParamPanel.EnableItems(false);
                                }
                            }
                            else
                            {
                                // Example: if the Bluetooth panel was stored with hash 4711 and
                                // the host passes MenuHash 4711, only that panel is disabled.
                                if (pair.Value == MenuHash)
                                {
                                    NGScannerParameterPanel ParamPanel = new NGScannerParameterPanel();
                                    ParamPanel = (NGScannerParameterPanel)spList.Children[pair.Key];
                                    ParamPanel.EnableItems(false);
                                }
                            }
                        }
                        break;
                    }
                default: break;
            }
            // Status texts depend on the scanner data rather than the selection, so they are
            // rebuilt after every screen change.
            UpdateConfigurationSummary();
        }

        /// <summary>
        /// Turns off the selection arrow on every panel that exists, including the dynamic ones.
        /// CreateLeftButtonIndex turns on only the name-and-notes arrow at start.
        /// </summary>
        private void HideaCategoryArrowHeads()
        {
            _NameAndNotes.ToggleNameAndNotesArrow(false);
            if (_CableConn != null)
            {
                _CableConn.ToggleCableArrow(false);
            }
            if (_ScannerParamGeneral != null)
            {
                _ScannerParamGeneral.ToggleParamArrow(false);
            }
            _ScannerParamPrintOptions.ToggleParamArrow(false);
            _ScannerParamLoadAndPrint.ToggleParamArrow(false);
            if (_ScannerParamModifyData != null)
            {
                _ScannerParamModifyData.ToggleParamArrow(false);
            }
            if (_ScannerParamSymbologies != null)
            {
                _ScannerParamSymbologies.ToggleParamArrow(false);
            }

            foreach (KeyValuePair<Int32, Int32> pair in DynamicContent)
            {
                NGScannerParameterPanel ParamPanel = new NGScannerParameterPanel();
                ParamPanel = (NGScannerParameterPanel)spList.Children[pair.Key];
                ParamPanel.ToggleParamArrow(false);
            }

        }

        /// <summary>
        /// Counterpart of SetCurrentMenu's disabling: every existing panel, dynamic ones included,
        /// is enabled before one is disabled again.
        /// </summary>
        private void EnableAllMenuItems()
        {
            _NameAndNotes.EnableItems(true);
            if (_CableConn != null)
            {
                _CableConn.EnableItems(true);
            }
            if (_ScannerParamGeneral != null)
            {
                _ScannerParamGeneral.EnableItems(true);
            }
            _ScannerParamPrintOptions.EnableItems(true);
            _ScannerParamLoadAndPrint.EnableItems(true);
            if (_ScannerParamModifyData != null)
            {
                _ScannerParamModifyData.EnableItems(true);
            }
            if (_ScannerParamSymbologies != null)
            {
                _ScannerParamSymbologies.EnableItems(true);
            }
            foreach (KeyValuePair<Int32, Int32> pair in DynamicContent)
            {
                NGScannerParameterPanel ParamPanel = new NGScannerParameterPanel();
                ParamPanel = (NGScannerParameterPanel)spList.Children[pair.Key];
                ParamPanel.EnableItems(true);
            }

        }
        /// <summary>
        /// Shows the default cable list when the raw cable parameter is at its default, and the
        /// configured list otherwise. The check itself can also overwrite ConfiguredCables entries.
        /// </summary>
        private void UpdateCableSettingsStatus()
        {
            if (IsCableSettingFactoryDefault())
            {
                ShowCablesNameText(DOMScannerObj.DefaultCables);
            }
            else
            {
                ShowCablesNameText(DOMScannerObj.ConfiguredCables);
            }
        }
        /// <summary>
        /// Returns false when the scanner has no raw cable parameter. Otherwise it compares the
        /// default and current values after both pass through the manager's FillBuffer, so they are
        /// compared in the same form.
        /// </summary>
        private bool IsCableSettingFactoryDefault()
        {
            bool retValue = false;

            if (DOMScannerObj.RawParameterDictionary.ContainsKey(Scanner.CableParameter))
            {
                string sDef = DOMScannerObj.RawParameterDictionary[Scanner.CableParameter].DefaultValue.Value;
                string sCur = DOMScannerObj.RawParameterDictionary[Scanner.CableParameter].CurrentValue.Value;

                sDef = ApplicationManager.GetManager().FillBuffer(sDef);
                sCur = ApplicationManager.GetManager().FillBuffer(sCur);

                // AddDefaultCables is given the default value; its keys are the cable names copied
                // into ConfiguredCables below.
                Dictionary<String, List<String>> cableCache = ApplicationManager.GetManager().AddDefaultCables(sDef, DOMScannerObj);

                retValue = (sDef == sCur);

                if (retValue)
                {
                    // Positions start at 0 and follow the cache's key order. Only keys already in
                    // ConfiguredCables are written, so no entries are added. Example: cache keys
                    // "A", "B" with ConfiguredCables keys 1..3 set only ConfiguredCables[1] = "B".
                    int index = 0;
                    foreach (string cableName in cableCache.Keys)
                    {
                        if(DOMScannerObj.ConfiguredCables.ContainsKey(index))
                        {
                            DOMScannerObj.ConfiguredCables[index] = cableName.Trim('\0');
                        }
                        index++;
                    }
                }
            } 
            return retValue;
        }

        /// <summary>
        /// Expects the keys 1, 2 and 3 in cables; the indexer throws KeyNotFoundException
        /// otherwise. The passed dictionary is changed in place, and it is one of the scanner's own
        /// cable dictionaries.
        /// </summary>
        private void ShowCablesNameText(SortedDictionary<int,string> cables)
        {
            // Closes gaps by moving a name up one slot. Example: "", "B", "C" becomes "B", "", "C"
            // and then "B", "C", "".
            if (cables[1] == "" && cables[2] != "")
            {
                cables[1] = cables[2];
                cables[2] = "";
            }
            if (cables[2] == "" && cables[3] != "")
            {
                cables[2] = cables[3];
                cables[3] = "";
            }

            // Cable slots 1 to 3 fill panel rows 2 to 4. A cable equal to RebootDefaultCable gets
            // the reboot-default label and a " *" after its title. Once a slot is empty, that row
            // and all later rows are hidden.
            if ((cables[1].Trim() != ""))
            {
                if (cables[1].Trim().Equals(DOMScannerObj.RebootDefaultCable))
                {
                    _CableConn.UpdateCableConnections(tbkSetAsRebootDefault.Text, (_ConfiguredCablesCashe[cables[1]] + " *"), true, 2);
                }
                else
                {
                    _CableConn.UpdateCableConnections(null, _ConfiguredCablesCashe[cables[1]], true, 2);
                }

                if (cables[2].Trim() != "")
                {
                    if (cables[2].Trim().Equals(DOMScannerObj.RebootDefaultCable))
                    {
                        _CableConn.UpdateCableConnections(tbkSetAsRebootDefault.Text, (_ConfiguredCablesCashe[cables[2]] + " *"), true, 3);
                    }
                    else
                    {
                        _CableConn.UpdateCableConnections(null, _ConfiguredCablesCashe[cables[2]], true, 3);
                    }

                    if (cables[3].Trim() != "")
                    {
                        if (cables[3].Trim().Equals(DOMScannerObj.RebootDefaultCable))
                        {
                            _CableConn.UpdateCableConnections(tbkSetAsRebootDefault.Text, (_ConfiguredCablesCashe[cables[3]] + " *"), true, 4);
                        }
                        else
                        {
                            _CableConn.UpdateCableConnections(null, _ConfiguredCablesCashe[cables[3]], true, 4);
                        }
                    }
                    else
                    {
                        // Slot 3 is empty, so only row 4 is hidden.
                        _CableConn.UpdateCableConnections(null, "", false, 4);
                    }
                }
                else
                {
                    // Slot 2 is empty, so rows 3 and 4 are hidden.
                    _CableConn.UpdateCableConnections(null, "", false, 3);
                    _CableConn.UpdateCableConnections(null, "", false, 4);
                }
            }
            else
            {
                // No first cable, so all three cable rows are hidden.
                _CableConn.UpdateCableConnections(null, "", false, 2);
                _CableConn.UpdateCableConnections(null, "", false, 3);
                _CableConn.UpdateCableConnections(null, "", false, 4);
            }

        }
        /// <summary>
        /// Fills the cable-title cache from top-level groups named CABLE with UIType CATEGORY.
        /// Inside them it reads child groups of UIType CABLE and records each sub-group's Name and
        /// Title. The first Title for a Name wins, and the cache is never cleared, so later calls
        /// only add names.
        /// </summary>
        private void CasheCableSettings()
        {
            if (_ConfiguredCablesCashe == null)
                _ConfiguredCablesCashe = new SortedDictionary<string, string>();

            for (Int32 iLoop = 0; iLoop < DOMScannerObj.ScannerParameters.Count; iLoop++)
            {
                ParameterGroup Group = (DOMScannerObj.ScannerParameters[iLoop].Item as ParameterGroup);
                // Name and UIType are compared in upper case, so "Cable" and "category" also
                // match.
                if ((Group != null) && Group.Name.ToUpper() == "CABLE" && Group.UIType.ToUpper() == "CATEGORY")
                {
                    foreach (ParameterItem item in Group.Items)
                    {
                        if (item.ItemType == GlobalEnumerations.NGItemTypes.NGParameterGroup)
                        {
                            ParameterGroup GroupTest = (item.Item as ParameterGroup);
                            if (GroupTest != null && (GroupTest.UIType.ToUpper() == "CABLE"))
                            {
                                foreach (ParameterItem sub_item in (item.Item as ParameterGroup).Items)
                                {
                                    ParameterGroup SubGroupTest = (sub_item.Item as ParameterGroup);
                                    if (SubGroupTest != null)
                                    {
                                        if (!_ConfiguredCablesCashe.ContainsKey(SubGroupTest.Name))
                                            _ConfiguredCablesCashe.Add(SubGroupTest.Name, SubGroupTest.Title);
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Copies the scanner's configuration name and notes into the name-and-notes panel.
        /// </summary>
        private void UpdateNameNotes()
        {
            SetConfigNameText(DOMScannerObj.ConfigName);
            SetNotesText(DOMScannerObj.Notes);
        }
        private void SetConfigNameText(string fileName)
        {
            // The name goes in the first argument; SetNotesText fills the others and passes an
            // empty first argument.
            _NameAndNotes.setText(fileName, "", null);
        }

        /// <summary>
        /// A null notes string throws at Trim. When no split is made, the later length test uses
        /// the untrimmed text.
        /// </summary>
        private void SetNotesText(string notes)
        {
            int MaxNoteSize = 100;
            // The length, the check and the split all use the trimmed text.
            int TrimSize = notes.Trim().Length;
            int MaxNameChars = 22; // whats the max name characters count per    
            if (TrimSize > MaxNameChars)
            {
                // A first 22 characters with no space would give no place to wrap, so a line break
                // is forced after character 22. Example: a 30-character word becomes 22
                // characters, a new line, and then 8 characters.
                if (!notes.Trim().Substring(0, MaxNameChars).Contains(" "))
                {
                    notes = notes.Trim().Substring(0, MaxNameChars) + Environment.NewLine +
                        notes.Trim().Substring(MaxNameChars, (TrimSize - MaxNameChars));

                }
            }
                
  
            // The length counts the inserted Environment.NewLine. Example: a 99-character note
            // with no space in its first 22 characters grows by 2 on Windows to 101, so it takes
            // the first branch.
            if (notes.Length >MaxNoteSize)
            {
                // Long notes are passed in both the second and third arguments; short notes pass
                // null as the second.
                _NameAndNotes.setText("", notes, notes);
            }
            else
            {
                _NameAndNotes.setText("", null, notes);
            }
        }

        /// <summary>
        /// Starts from "no rules" with the status hidden. ADF ADD_ENTER and ADD_TAB set their text
        /// and return at once, skipping the later checks. Any other non-NONE ADF setting shows
        /// custom text and goes on. DL, MDF and UDI each can switch to custom with the status
        /// visible, but none switches back.
        /// </summary>
        private void UpdateModifyData()
        {
            if (_ScannerParamModifyData != null)
            {
                _ScannerParamModifyData.SetTextValues("", Properties.NGConfigTabContentRes.NoRules, "");
                _ScannerParamModifyData.setStatus(Visibility.Collapsed);
                if (DOMScannerObj.ADFParameterCat != null)
                {
                    switch (DOMScannerObj.ADFParameterCat.ADFSetting)
                    {
                        case GlobalEnumerations.DataFormattingSettings.NONE:
                            {
                                _ScannerParamModifyData.SetTextValues("", Properties.NGConfigTabContentRes.NoRules, "");
                                _ScannerParamModifyData.setStatus(Visibility.Collapsed); break;
                            }
                        case GlobalEnumerations.DataFormattingSettings.ADD_ENTER:
                            {
                                _ScannerParamModifyData.SetTextValues("", Properties.NGConfigTabContentRes.AppendAnEnterKey, "");
                                _ScannerParamModifyData.setStatus(Visibility.Visible); return;
                            }
                        case GlobalEnumerations.DataFormattingSettings.ADD_TAB:
                            {
                                _ScannerParamModifyData.SetTextValues("", Properties.NGConfigTabContentRes.AppendATabKey, "");
                                _ScannerParamModifyData.setStatus(Visibility.Visible); return;
                            }
                        default:
                            {
                                _ScannerParamModifyData.SetTextValues("", Properties.NGConfigTabContentRes.CustomSettings, "");
                                _ScannerParamModifyData.setStatus(Visibility.Visible); break;
                            }
                    }
                }
                if (DOMScannerObj.DLParsingParameterCat != null && DOMScannerObj.DLParsingParameterCat.IsSupported)
                {
                    GlobalEnumerations.DataFormattingSettings setting = DOMScannerObj.DLParsingParameterCat.DLSetting;
                    // DL parsing counts as custom only for custom-field or CSV settings that
                    // differ from default.
                    if ((setting == GlobalEnumerations.DataFormattingSettings.ADD_CUSTOM_FIELDS ||
                        setting == GlobalEnumerations.DataFormattingSettings.ADD_CSV) &&
                        DOMScannerObj.DLParsingParameterCat.IsDefault == false)
                    {
                        _ScannerParamModifyData.SetTextValues("", Properties.NGConfigTabContentRes.CustomSettings, "");
                        _ScannerParamModifyData.setStatus(Visibility.Visible); 
                    }
                    
                }
                if (DOMScannerObj.MDFParameterCat != null)
                {
                    GlobalEnumerations.DataFormattingSettings setting = DOMScannerObj.MDFParameterCat.MDFSetting;
                    // Example: ADF is NONE and MDF is FORMAT with IsDefault false, so the panel
                    // ends showing custom settings with the status visible.
                    if ((setting == GlobalEnumerations.DataFormattingSettings.FIXED_LENGTH ||
                        setting == GlobalEnumerations.DataFormattingSettings.FORMAT ||
                        setting == GlobalEnumerations.DataFormattingSettings.DEFINE_SYMBOL) &&
                        DOMScannerObj.MDFParameterCat.IsDefault == false)
                    {
                        _ScannerParamModifyData.SetTextValues("", Properties.NGConfigTabContentRes.CustomSettings, "");
                        _ScannerParamModifyData.setStatus(Visibility.Visible);
                    }

                }
                if (DOMScannerObj.UdiParameterCat != null)
                {
                    GlobalEnumerations.DataFormattingSettings setting = DOMScannerObj.UdiParameterCat.UDISetting;
                    if ((setting == GlobalEnumerations.DataFormattingSettings.APPEND_DOT_AI||
                        setting == GlobalEnumerations.DataFormattingSettings.UDI_FIXED_LENGTH ||
                        setting == GlobalEnumerations.DataFormattingSettings.UDI_FORMAT ||
                        setting == GlobalEnumerations.DataFormattingSettings.UDI_DEFINE_SYMBOL) &&
                        DOMScannerObj.UdiParameterCat.IsDefault == false)
                    {
                        _ScannerParamModifyData.SetTextValues("", Properties.NGConfigTabContentRes.CustomSettings, "");
                        _ScannerParamModifyData.setStatus(Visibility.Visible);
                    }

                }

            }
        }
        /// <summary>
        /// Adds up the rules in all ADF rule sets. With none, or with no ADF category, the result
        /// is the no-rules text. Example: 3 rules, Memory 512 and MemoryUtilized 100 give "3
        /// rule(s) 412b of 512" followed by the bytes-available text.
        /// </summary>
        private string GetRuleSetSummary()
        {
            string sReturn = Properties.NGConfigTabContentRes.NoRules;
            int iRuleCount = 0;
            if (DOMScannerObj.ADFParameterCat != null)
            {
                foreach (ADFRuleSet RuleSet in DOMScannerObj.ADFParameterCat.RuleSets.Values)
                {
                    iRuleCount += RuleSet.Rules.Count;
                }

                if (iRuleCount > 0)
                {
                    sReturn = iRuleCount.ToString()
                    + " rule(s) " + (DOMScannerObj.ADFParameterCat.Memory - DOMScannerObj.ADFParameterCat.MemoryUtilized).ToString()
                    + "b of " + DOMScannerObj.ADFParameterCat.Memory.ToString() + Properties.NGConfigTabContentRes.BAvailable;
                }
            }
            return sReturn;
        }
        /// <summary>
        /// Switches the cable panel's text to its custom form; does nothing when there is no cable
        /// panel.
        /// </summary>
        public void ChangeCableToCustomSettings()
        {
            if (_CableConn != null)
            {
                _CableConn.setText(false);
            }
        }
        /// <summary>
        /// Switches the cable panel's text to its default form; does nothing when there is no cable
        /// panel.
        /// </summary>
        public void ChangeCableToDefaultSettings()
        {
            if (_CableConn != null)
            {
                _CableConn.setText(true);
            }

        }
        /// <summary>
        /// Clears the cable panel's sub-items and then adds one TextBlock for each string, in list
        /// order. An empty list leaves the panel with no sub-items.
        /// </summary>
        public void SetCableConnectionSubItems(List<string> Items, Int32 DefaultItem)
        {
            if (_CableConn != null)
            {
                int iLoop = 0;
                _CableConn.subItems(null, false);
                foreach (string sItem in Items)
                {
                    TextBlock subItem = new TextBlock();
                    subItem.Width = Double.NaN;
                    subItem.Height = Double.NaN;
                    subItem.HorizontalAlignment = HorizontalAlignment.Left;
                    // This later assignment wins, so each block stretches across the panel.
                    subItem.HorizontalAlignment = HorizontalAlignment.Stretch;
                    subItem.Margin = new Thickness(0);
                    subItem.Text = sItem;
                    _CableConn.subItems(subItem, true);
                    iLoop++;
                }

            }
        }
            
        /// <summary>
        /// Passes true to the modify-data panel's CustomSettings; does nothing when that panel does
        /// not exist.
        /// </summary>
        public void ChangeModifyDataToCustomSettings()
        {
            if (_ScannerParamModifyData != null)
            {
                _ScannerParamModifyData.CustomSettings(true);
            }
        }
        /// <summary>
        /// Passes false to the modify-data panel's CustomSettings; does nothing when that panel
        /// does not exist.
        /// </summary>
        public void ChangeModifyDataToDefaultSettings()
        {
            if (_ScannerParamModifyData != null)
            {
                _ScannerParamModifyData.CustomSettings(false);
            }
        }
        /// <summary>
        /// Writes the summary line of the modify-data panel, or does nothing when the panel is
        /// absent. None shows the literal "None" rather than the resource text used elsewhere.
        /// </summary>
        public void SetModifyDataItems(ModifyDataSettings displayItem, String memoryString)
        {
            if (_ScannerParamModifyData != null)
            {
                switch (displayItem)
                {
                    case ModifyDataSettings.None:
                        {
                            _ScannerParamModifyData.SetTextValues("", "None", "");
                            break;
                        }
                    case ModifyDataSettings.Add_Enter:
                        {
                            _ScannerParamModifyData.SetTextValues("", Properties.NGConfigTabContentRes.AddEnter, "");
                            break;
                        }
                    case ModifyDataSettings.Add_Tab:
                        {
                            _ScannerParamModifyData.SetTextValues("", Properties.NGConfigTabContentRes.AddTab, "");
                            break;
                        }
                    case ModifyDataSettings.Custom:
                        // A null memoryString is not equal to String.Empty, so null is passed on
                        // as the text; only an empty string falls back to the custom-settings
                        // text.
                        if (memoryString != String.Empty)
                        {
                            _ScannerParamModifyData.SetTextValues("", memoryString, "");
                        }
                        else
                        {
                            _ScannerParamModifyData.SetTextValues("", Properties.NGConfigTabContentRes.CustomSettings, "");
                        }
                        break;
                    default: break;
                }

            }
        }

        public void SetPluginName(string name)
        {
            tbkPluginHeaderName.Text = name;
        }
        /// <summary>
        /// Each call appends to the existing text, so a second call adds the version again.
        /// </summary>
        public void SetPluginVersion(string version)
        {
            tbkPluginHeaderVersion.Text = tbkPluginHeaderVersion.Text + version;
        }
        /// <summary>
        /// NORMAL gets one header brush, while DIFFERENTFAMILY and NEWFAMILY share another. Other
        /// types and a null argument leave the brush unchanged.
        /// </summary>
        public void SetPluginType(ScannerPlugInVersion pluginVersion)
        {
            if (pluginVersion != null)
            {
                switch (pluginVersion.Type)
                {
                    case GlobalEnumerations.NGPluginTypes.NORMAL:
                        {
                            this.tbkPluginHeaderName.Foreground = (SolidColorBrush)(new BrushConverter().ConvertFrom("#FF7FBF29"));
                            break;
                        }
                    case GlobalEnumerations.NGPluginTypes.DIFFERENTFAMILY:
                        {
                            this.tbkPluginHeaderName.Foreground = (SolidColorBrush)(new BrushConverter().ConvertFrom("#FF973535"));
                            break;
                        }
                    case GlobalEnumerations.NGPluginTypes.NEWFAMILY:
                        {
                            this.tbkPluginHeaderName.Foreground = (SolidColorBrush)(new BrushConverter().ConvertFrom("#FF973535"));
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// new Uri(string) needs an absolute URI and throws UriFormatException for a relative path.
        /// UriSource has to be set between BeginInit and EndInit.
        /// </summary>
        public void SetPluginImage(string picture)
        {
            System.Windows.Media.Imaging.BitmapImage bi = new System.Windows.Media.Imaging.BitmapImage();
            bi.BeginInit();
            bi.UriSource = new Uri(picture);
            bi.EndInit();
            imgScannerFamilyImage.Source = bi;
        }
        /// <summary>
        /// Asks the host to show the scanner model list; no data goes with the request.
        /// </summary>
        private void btnShowModelList_Click(object sender, RoutedEventArgs e)
        {
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.MENU_CONFIG_SCANNER_MODEL_LIST, null);
        }
        /// <summary>
        /// Wizard mode numbers the panels and shows the load-and-print panel; normal mode removes
        /// the numbers and hides that panel. It needs the panels that SetScanner creates.
        /// </summary>
        public void SetMode(bool isWizard)
        {
            _IsWazardMode = isWizard;
            if (_IsWazardMode)
            {
                ShowIndexes();
            }
            else
            {
                HideIndexes();
            }
        }

        /// <summary>
        /// Only the reference is stored. The order matters: the panels and the cable cache must
        /// exist before the summary refresh reads them. Each call adds a new set of panels to
        /// spList and replaces both index dictionaries.
        /// </summary>
        public void SetScanner(ref NGSolutionGlobals.Scanner scanner)
        {
            DOMScannerObj = scanner;
            CreateLeftButtonIndex();
            CasheCableSettings();
            UpdateConfigurationSummary();
        }

        /// <summary>
        /// A factory-default category gets its status marker collapsed; any other gets it shown.
        /// The title is used only for the dynamic case. There, every DynamicContent panel whose
        /// name, looked up through its hash, equals the title gets the new status and description.
        /// </summary>
        public void SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions CategoryModified, Boolean isFactoryDefault, string title)
        {
            Visibility visiability = Visibility.Visible;

            if (isFactoryDefault)
            {
                visiability = Visibility.Collapsed;
            }

            switch (CategoryModified)
            {
                case GlobalEnumerations.ConfigurationGenericActions.NAMEANDNOTES:
                    {
                        _NameAndNotes.setStatus(visiability);
                        break;
                    }
                case GlobalEnumerations.ConfigurationGenericActions.CABLECONNECTIONSLINECLICK:
                    {
                        if (_CableConn != null)
                        {
                            _CableConn.setStatus(visiability);
                        }
                        break;
                    }
                case GlobalEnumerations.ConfigurationGenericActions.SYMBOLOGIESLINECLICK:
                    {
                        if (_ScannerParamSymbologies != null)
                        {
                            _ScannerParamSymbologies.setStatus(visiability);
                            _ScannerParamSymbologies.SetTextValues("", UpdateCategoryStatusDescription(isFactoryDefault), "");
                        }

                        break;
                    }
                // These three modify-data cases use the panel without a null check, so callers
                // must only send them when modify data is supported.
                case GlobalEnumerations.ConfigurationGenericActions.MODIFYDATA:
                    {
                        _ScannerParamModifyData.setStatus(visiability);
                        break;
                    }
                case GlobalEnumerations.ConfigurationGenericActions.MODIFYDATACLICK:
                    {
                        _ScannerParamModifyData.setStatus(visiability);
                        break;
                    }
                case GlobalEnumerations.ConfigurationGenericActions.MODIFYDATALINECLICK:
                    {
                        _ScannerParamModifyData.setStatus(visiability);
                        break;
                    }
                case GlobalEnumerations.ConfigurationGenericActions.GENERALLINECLICK:
                    {
                        if (_ScannerParamGeneral != null)
                        {
                            _ScannerParamGeneral.setStatus(visiability);
                            _ScannerParamGeneral.SetTextValues("", UpdateCategoryStatusDescription(isFactoryDefault), "");
                        }
                        break;
                    }
                case GlobalEnumerations.ConfigurationGenericActions.CONFIGPREFERENCES:
                    {
                        _ScannerParamPrintOptions.setStatus(visiability);
                        _ScannerParamPrintOptions.SetTextValues("", UpdateCategoryStatusDescription(isFactoryDefault), "");
                        break;
                    }
                case GlobalEnumerations.ConfigurationGenericActions.FACTORYDEFAULTLASERONLINECLICK:
                    {
                        foreach (KeyValuePair<Int32, Int32> pair in DynamicContent)
                        {
                            if (GetItemTitle(pair.Value) == title)
                            {
                                NGScannerParameterPanel ParamPanel = new NGScannerParameterPanel();
                                ParamPanel = (NGScannerParameterPanel)spList.Children[pair.Key];
                                ParamPanel.setStatus(visiability);
                                ParamPanel.SetTextValues("", UpdateCategoryStatusDescription(isFactoryDefault), "");
                            }

                        }
                        break;
                    }
                default: break;
            }
        }
        /// <summary>
        /// Gives the description line for a category: the factory-default message when it is at
        /// default, and the custom-settings text otherwise.
        /// </summary>
        private string UpdateCategoryStatusDescription(bool isFactoryDefault)
        {
            if (isFactoryDefault)
            {
                return Properties.NGConfigTabContentRes.FactoryDefaultSettin_Message;
            }
            else
            {
                return Properties.NGConfigTabContentRes.CustomSettings;
        }

        }
        /// <summary>
        /// Keeps the SYMBOLOGIES group's VariationFromDefault counter in line with the
        /// preferred-symbol setting. ChangedByPS makes sure the counter is raised at most once for
        /// this reason and lowered only to undo that raise. Example: a count of 0 with a
        /// non-default setting becomes 1 with the flag set; a later default setting brings it back
        /// to 0 and clears the flag.
        /// </summary>
        private void UpdatePSVariationFromDefault()
        {
            if(DOMScannerObj.MDFParameterCat != null && DOMScannerObj.MDFParameterCat.IsValid && DOMScannerObj.MDFParameterCat.PreferredSymbol != null &&
                DOMScannerObj.RawParameterGroups.ContainsKey("SYMBOLOGIES"))
            {
                RawParameterGroup GroupInfo = DOMScannerObj.RawParameterGroups["SYMBOLOGIES"];
                if(GroupInfo != null)
                {
                    if(DOMScannerObj.MDFParameterCat.IsPSDefault() == false)
                    {
                        // A count already above zero from other changes is left as it is, since it
                        // already marks the group as non-default.
                        if(GroupInfo.VariationFromDefault == 0)
                        {
                            GroupInfo.VariationFromDefault++;
                            GroupInfo.ChangedByPS = true;
                        }
                    }
                    else
                    {
                        if(GroupInfo.VariationFromDefault > 0 && GroupInfo.ChangedByPS == true)
                        {
                            GroupInfo.VariationFromDefault--;
                            GroupInfo.ChangedByPS = false;
                        }
                    }
                }
            }                
        }
        /// <summary>
        /// Walks the raw groups by category name and sets each panel's status, where a
        /// VariationFromDefault of 0 means factory default. Names, cables and modify data are
        /// refreshed last. UpdateModifyData therefore runs after the loop's modify-data state and
        /// decides that panel's final text.
        /// </summary>
        private void UpdateConfigurationSummary()
        {
            foreach (RawParameterGroup GroupInfo in DOMScannerObj.RawParameterGroups.Values)
            {
                if (GroupInfo.CategoryName.ToUpper() == "CABLE")
                {
                    // Cables count as default only when the configured list equals the default
                    // list and the group has no variations.
                    if (DOMScannerObj.ConfiguredCables.EqualSortedDict(DOMScannerObj.DefaultCables) == true)
                        SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions.CABLECONNECTIONSLINECLICK, (GroupInfo.VariationFromDefault == 0), GroupInfo.Title);
                    else
                        SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions.CABLECONNECTIONSLINECLICK, false, GroupInfo.Title);
                }
                else if (GroupInfo.CategoryName.ToUpper() == "SYMBOLOGIES")
                {
                    // Runs before the count is read so that the preferred-symbol change is
                    // included in it.
                    UpdatePSVariationFromDefault();
                    SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions.SYMBOLOGIESLINECLICK, (GroupInfo.VariationFromDefault == 0), GroupInfo.Title);
                }
                else if (GroupInfo.CategoryName.ToUpper() == "GENERAL")
                {
                    SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions.GENERALLINECLICK, (GroupInfo.VariationFromDefault == 0), GroupInfo.Title);
                }
                else if (GroupInfo.CategoryName.ToUpper() == "IMAGING")
                {
                    // Imaging and Bluetooth are matched by the resource titles their panels were
                    // built with, and other groups by their own Title. The panels' item names must
                    // equal these strings for a status to be set.
                    SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions.FACTORYDEFAULTLASERONLINECLICK, (GroupInfo.VariationFromDefault == 0), Properties.NGConfigTabContentRes.Imaging);
                }
                else if (GroupInfo.CategoryName.ToUpper() == "BLUETOOTH")
                {
                    SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions.FACTORYDEFAULTLASERONLINECLICK, (GroupInfo.VariationFromDefault == 0), Properties.NGConfigTabContentRes.WirelessBluetooth);
                }
                else
                {
                    SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions.FACTORYDEFAULTLASERONLINECLICK, (GroupInfo.VariationFromDefault == 0), GroupInfo.Title);
                }
            }
            UpdateNameNotes();
            if (_CableConn != null)
            {
                UpdateCableSettingsStatus();
            }
            if (_ScannerParamModifyData != null)
            {
                UpdateModifyData();
            }
        }

        /// <summary>
        /// Creates empty panels for the SYMBOLOGIES, CABLE and GENERAL groups.
        /// CreateLeftButtonIndex names them, fills them in and adds them to spList. Any exception
        /// ends the scan quietly, so panels created before the failure are kept and later ones stay
        /// null.
        /// </summary>
        private void InitParamMembers()
        {
            try
            {
                for (Int32 iLoop = 0; iLoop < DOMScannerObj.ScannerParameters.Count; iLoop++)
                {
                    // Comparing the full type name matches only an exact ParameterGroup, not a
                    // derived type.
                    if ((DOMScannerObj.ScannerParameters[iLoop].Item.GetType()).ToString() == "NGSolutionGlobals.ParameterGroup")
                    {
                        ParameterGroup Group = DOMScannerObj.ScannerParameters[iLoop].Item as ParameterGroup;
                        if (Group != null && !Group.Name.ToUpper().Equals("HIDDEN"))
                        {
                            switch (Group.Name.ToUpper())
                            {
                                case "SYMBOLOGIES":
                                    {
                                        _ScannerParamSymbologies = new NGScannerParameterPanel();
                                        break;
                                    }
                                case "CABLE":
                                    {
                                        _CableConn = new NGCableConnectionPanel();
                                        break;
                                    }
                                case "GENERAL":
                                    {
                                        _ScannerParamGeneral = new NGScannerParameterPanel();
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                    //  saving loss of connection exception ..continue with what you have
                }
        }
        /// <summary>
        /// Fixes the order of spList: name and notes, cable, symbologies, modify data, one panel
        /// per remaining group in parameter order, general, print options, then load and print.
        /// ShowIndexes numbers the panels in this same order. Each index is read with IndexOf just
        /// after the Add.
        /// </summary>
        private void CreateLeftButtonIndex()
        {
            DynamicContent = new Dictionary<Int32, Int32>();
            FullContent = new Dictionary<GlobalEnumerations.ConfigurationGenericActions, Int32>();

            _NameAndNotes = new NGNameAndNotesPanel();
            spList.Children.Add(_NameAndNotes);
            _NameAndNotes.Name = "cnfgtbCtrl_NameAndNotes";
            _NameAndNotes.Tag = "";
            _NameAndNotes.ToggleNameAndNotesArrow(true);
            FullContent.Add(GlobalEnumerations.ConfigurationGenericActions.NAMEANDNOTES, spList.Children.IndexOf(_NameAndNotes));

            InitParamMembers();

            if (_CableConn != null)
            {
                _CableConn.Name = "cnfgtbCtrl_CableConnections";
                _CableConn.Tag = "CABLE";
                spList.Children.Add(_CableConn);
                FullContent.Add(GlobalEnumerations.ConfigurationGenericActions.CABLECONNECTIONSLINECLICK, spList.Children.IndexOf(_CableConn));
            }
            if (_ScannerParamSymbologies != null)
            {
                _ScannerParamSymbologies.Name = "cnfgtbCtrl_Symbologies";
                _ScannerParamSymbologies.btnChangeBarcode.Name = "cnfgbtnCtrl_Symbologies";
                _ScannerParamSymbologies.Tag = "SYMBOLOGIES";
                _ScannerParamSymbologies.SetTextValues(Properties.NGConfigTabContentRes.SymbologiesBarCodeT_Message, Properties.NGConfigTabContentRes.FactoryDefaultSettin_Message, Properties.NGConfigTabContentRes.EnableDisableTheSca_Message);
                spList.Children.Add(_ScannerParamSymbologies);
                FullContent.Add(GlobalEnumerations.ConfigurationGenericActions.SYMBOLOGIESLINECLICK, spList.Children.IndexOf(_ScannerParamSymbologies));
            }
            // This panel is created from the scanner's support flags, not from a parameter group.
            if (DOMScannerObj.IsADFSupported || DOMScannerObj.IsDLSupported || DOMScannerObj.IsMDFSupported)
            {
                _ScannerParamModifyData = new NGScannerParameterPanel();
                _ScannerParamModifyData.Name = "cnfgtbCtrl_ModifyData";
                _ScannerParamModifyData.btnChangeBarcode.Name = "cnfgbtnCtrl_ModifyData";
                _ScannerParamModifyData.Tag = "MODIFY DATA";
                _ScannerParamModifyData.SetTextValues(Properties.NGConfigTabContentRes.ModifyData, Properties.NGConfigTabContentRes.NoRules, Properties.NGConfigTabContentRes.ForCompatibilityWith_Message);
                spList.Children.Add(_ScannerParamModifyData);
                FullContent.Add(GlobalEnumerations.ConfigurationGenericActions.MODIFYDATA, spList.Children.IndexOf(_ScannerParamModifyData));
            }
            for (Int32 iLoop = 0; iLoop < DOMScannerObj.ScannerParameters.Count; iLoop++)
            {
                if ((DOMScannerObj.ScannerParameters[iLoop].Item.GetType()).ToString() == "NGSolutionGlobals.ParameterGroup")
                {
                    ParameterGroup Group = DOMScannerObj.ScannerParameters[iLoop].Item as ParameterGroup;
                    // Groups that already have a fixed panel, and HIDDEN, are skipped; each other
                    // group gets a dynamic panel.
                    if (Group != null && !Group.Name.ToUpper().Equals("HIDDEN") && !Group.Name.ToUpper().Equals("SYMBOLOGIES") && !Group.Name.ToUpper().Equals("GENERAL") && !Group.Name.ToUpper().Equals("CABLE"))
                    {
                        if (Group.Name.ToUpper().Equals("IMAGING"))
                        {
                            NGScannerParameterPanel scannerParamImaging = new NGScannerParameterPanel();
                            scannerParamImaging.Name = "cnfgtbCtrl_Imaging";
                            scannerParamImaging.btnChangeBarcode.Name = "cnfgbtnCtrl_Imaging";
                            scannerParamImaging.Tag = "IMAGING";
                            scannerParamImaging.SetTextValues(Properties.NGConfigTabContentRes.Imaging, Properties.NGConfigTabContentRes.FactoryDefaultSettin_Message, Properties.NGConfigTabContentRes.ImagingSettingsLikeI_Message);
                            spList.Children.Add(scannerParamImaging);
                            // The panel's hash is stored as its id. SetCurrentMenu receives it
                            // back as MenuHash, and GetItemTitle searches for it.
                            DynamicContent.Add(spList.Children.IndexOf(scannerParamImaging), scannerParamImaging.GetHashCode());
                            scannerParamImaging = null;
                        }
                        else if (Group.Name.ToUpper().Equals("BLUETOOTH"))
                        {
                            NGScannerParameterPanel scannerParamWireless = new NGScannerParameterPanel();
                            scannerParamWireless.Name = "cnfgtbCtrl_Wireless";
                            scannerParamWireless.btnChangeBarcode.Name = "cnfgbtnCtrl_Wireless";
                            scannerParamWireless.Tag = "BLUETOOTH";
                            scannerParamWireless.SetTextValues(Properties.NGConfigTabContentRes.WirelessBluetooth, Properties.NGConfigTabContentRes.FactoryDefaultSettin_Message, Properties.NGConfigTabContentRes.SettingsLikeRadioCha_Message);
                            spList.Children.Add(scannerParamWireless);
                            DynamicContent.Add(spList.Children.IndexOf(scannerParamWireless), scannerParamWireless.GetHashCode());
                        }
                        else
                        {
                            NGScannerParameterPanel scannerFactoryDefaultParam = new NGScannerParameterPanel();
                            scannerFactoryDefaultParam.Name = "cnfgtbCtrl_FactoryDefault";
                            scannerFactoryDefaultParam.btnChangeBarcode.Name = "cnfgbtnCtrl_FactoryDefault";
                            // The Tag is the group Name as written. RaiseCategoryClickEvent
                            // upper-cases both sides, so its case does not matter there.
                            scannerFactoryDefaultParam.Tag = Group.Name;
                            scannerFactoryDefaultParam.SetTextValues(Group.Title, Properties.NGConfigTabContentRes.FactoryDefaultSettin_Message, Group.Description);
                            spList.Children.Add(scannerFactoryDefaultParam);
                            DynamicContent.Add(spList.Children.IndexOf(scannerFactoryDefaultParam), scannerFactoryDefaultParam.GetHashCode());
                        }
                    }
                }
            }
            if (_ScannerParamGeneral != null)
            {
                _ScannerParamGeneral.Name = "cnfgtbCtrl_General";
                _ScannerParamGeneral.btnChangeBarcode.Name = "cnfgbtnCtrl_General";
                _ScannerParamGeneral.Tag = "GENERAL";
                _ScannerParamGeneral.SetTextValues(Properties.NGConfigTabContentRes.General, Properties.NGConfigTabContentRes.FactoryDefaultSettin_Message, Properties.NGConfigTabContentRes.AdditionalSettingsLi_Message);
                spList.Children.Add(_ScannerParamGeneral);
                FullContent.Add(GlobalEnumerations.ConfigurationGenericActions.GENERALLINECLICK, spList.Children.IndexOf(_ScannerParamGeneral));
            }

            _ScannerParamPrintOptions = new NGScannerParameterPanel();
            _ScannerParamPrintOptions.Name = "cnfgtbCtrl_PrintOptions";
            _ScannerParamPrintOptions.btnChangeBarcode.Name = "cnfgbtnCtrl_PrintOptions";
            _ScannerParamPrintOptions.Tag = "CONFIG PREFERENCES";
            _ScannerParamPrintOptions.SetTextValues(Properties.NGConfigTabContentRes.PrintingOptions, " ", Properties.NGConfigTabContentRes.ConfigurationAndPrinting_Message);
            spList.Children.Add(_ScannerParamPrintOptions);
            FullContent.Add(GlobalEnumerations.ConfigurationGenericActions.CONFIGPREFERENCES, spList.Children.IndexOf(_ScannerParamPrintOptions));

            _ScannerParamLoadAndPrint = new NGScannerParameterPanel();
            _ScannerParamLoadAndPrint.Name = "cnfgtbCtrl_Print";
            _ScannerParamLoadAndPrint.btnChangeBarcode.Name = "cnfgbtnCtrl_Print";
            _ScannerParamLoadAndPrint.Tag = "LOAD AND PRINT";
            _ScannerParamLoadAndPrint.SetTextValues(Properties.NGConfigTabContentRes.LoadAndPrint, " ", Properties.NGConfigTabContentRes.FromHereYouCanProgra_Message);
            spList.Children.Add(_ScannerParamLoadAndPrint);
            FullContent.Add(GlobalEnumerations.ConfigurationGenericActions.CONFIGANDPRINT, spList.Children.IndexOf(_ScannerParamLoadAndPrint));

        }
        /// <summary>
        /// Numbers the panels in spList order and skips those that are absent, so the numbers stay
        /// consecutive. Example: with no cable or modify-data panel, two dynamic panels and a
        /// general panel, the numbers run 1 name, 2 symbologies, 3 and 4 dynamic, 5 general, 6
        /// print options, 7 load and print.
        /// </summary>
        private void ShowIndexes()
        {
            int iStep = 2;
            _NameAndNotes.InLines("1. ", true);

            if (_CableConn != null)
            {
                _CableConn.InLines(iStep.ToString() + ". ", true);
                iStep++;
            }
            if (_ScannerParamSymbologies != null)
            {
                _ScannerParamSymbologies.InLines(iStep.ToString() + ". ", true);
                iStep++;
            }
            if (_ScannerParamModifyData != null)
            {
                _ScannerParamModifyData.InLines(iStep.ToString() + ". ", true);
                iStep++;
            }
            foreach (KeyValuePair<Int32, Int32> pair in DynamicContent)
            {
                NGScannerParameterPanel ParamPanel = new NGScannerParameterPanel();
                ParamPanel = (NGScannerParameterPanel)spList.Children[pair.Key];
                ParamPanel.InLines(iStep + ". ", true);
                iStep++;
            }
            if (_ScannerParamGeneral != null)
            {
                _ScannerParamGeneral.InLines(iStep.ToString() + ". ", true);
                iStep++;
            }
            _ScannerParamPrintOptions.InLines(iStep + ". ", true);
            iStep++;
            _ScannerParamLoadAndPrint.InLines(iStep + ". ", true);
            // The load-and-print step is shown only in wizard mode; HideIndexes collapses it
            // again.
            _ScannerParamLoadAndPrint.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Removes the number prefixes and hides the load-and-print panel.
        /// </summary>
        private void HideIndexes()
        {
            _NameAndNotes.InLines("", false);
            if (_CableConn != null)
            {
                _CableConn.InLines("", false);
            }
            if (_ScannerParamSymbologies != null)
            {
                _ScannerParamSymbologies.InLines("", false);
            }
            if (_ScannerParamModifyData != null)
            {
                _ScannerParamModifyData.InLines("", false);
            }
            foreach (KeyValuePair<Int32, Int32> pair in DynamicContent)
            {
                NGScannerParameterPanel ParamPanel = new NGScannerParameterPanel();
                ParamPanel = (NGScannerParameterPanel)spList.Children[pair.Key];
                ParamPanel.InLines("", true);
            }
            if (_ScannerParamGeneral != null)
            {
                _ScannerParamGeneral.InLines("", false);
            }
            _ScannerParamPrintOptions.InLines("", false);
            _ScannerParamLoadAndPrint.InLines("", false);
            _ScannerParamLoadAndPrint.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Raises ChangeItemSelected with this control as Source, so handlers up the tree see which
        /// area was requested.
        /// </summary>
        private void RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions AreaChoice)
        {
            NGConfigChangeItemRoutedEventArgs newEventArgs = new NGConfigChangeItemRoutedEventArgs();
            newEventArgs.ChangeItem = AreaChoice;
            newEventArgs.RoutedEvent = ChangeItemSelectedEvent;
            newEventArgs.Source = this;
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Sends a global action with its optional data through NGActionRoutedEvent for a handler
        /// above this control.
        /// </summary>
        private void RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions GlobalAction, Object Data)
        {
            NGGlobalActionsRoutedEventArgs newEventArgs = new NGGlobalActionsRoutedEventArgs();
            newEventArgs.ConfigMenuAction = GlobalAction;
            newEventArgs.DataObject = Data;
            newEventArgs.RoutedEvent = NGGlobalActionsRoutedEvents.NGActionRoutedEvent;
            RaiseEvent(newEventArgs);
        }
        private void CreateHelpBinder()
        {
            NGHelpProvider.SetTabScreenState(NGHelpProvider.CurrentTab, HelpScreenState.CENMainDefault);
        }
        /// <summary>
        /// Returns the item name of the first dynamic panel stored with this hash, or "" when none
        /// has it.
        /// </summary>
        public string GetItemTitle(Int32 hashCode)
        {
            string sReturn = "";

            foreach (KeyValuePair<Int32, Int32> pair in DynamicContent)
            {
                if (pair.Value == hashCode)
                {
                    NGScannerParameterPanel ParamPanel = new NGScannerParameterPanel();
                    ParamPanel = (NGScannerParameterPanel)spList.Children[pair.Key];
                    sReturn = ParamPanel.GetItemName();
                    break;
                }

            }

            return sReturn;
        }
        #endregion

        /// <summary>
        /// Raises the DEFAULTS global action with no data.
        /// </summary>
        private void btnShowPlugin_Click(object sender, RoutedEventArgs e)
        {
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.DEFAULTS, null);
        }

        /// <summary>
        /// Raises the same DEFAULTS action as the plugin button.
        /// </summary>
        private void btnShowRelNotes_Click(object sender, RoutedEventArgs e)
        {
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.DEFAULTS, null);
        }

        /// <summary>
        /// Asks the host for the application-development report.
        /// </summary>
        private void btnShowAppDevReport_Click(object sender, RoutedEventArgs e)
        {
            RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions.APPDEV_REPORT, null);
        }

        /// <summary>
        /// PreviewMouseDown tunnels, so this runs for a press anywhere in the control before the
        /// child handles it. A source that is not a Visual, such as a text Run, reaches the handler
        /// as null.
        /// </summary>
        private void ucConfigSummary_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Visual vis = e.OriginalSource as Visual;
            if (ControlMouseDown != null)
            {
                ControlMouseDown(vis);
            }
        }
    }
}
#pragma warning restore 1591
