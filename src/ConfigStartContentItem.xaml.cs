/*
 * Builds and refreshes the start-page summary list of scanner configuration areas from a Scanner
 * object, and forwards requests from its panels as a bubbling ChangeItemSelected event. SetScanner
 * is the entry point and must run before anything else. It registers the panel event handler,
 * caches cable titles, fills lvSummaryList with panels in a fixed order, then calls
 * UpdateConfigurationSummary to set each panel's modified star and status text. Fixed areas are
 * found through FullContent, which maps an action to a list index. Parameter groups without a
 * fixed area are found through DynamicContent, which maps a list index to the panel's hash code
 * and is matched by title when status changes.
 */
using NGApplicationManager;
using NGSolutionGlobals;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace NGConfigTabContent
{
    /// <summary>
    /// Summary list of the configuration areas shown on the configure start page
    /// </summary>
    public partial class ConfigStartContentItem : UserControl
    {
        /// <summary>
        /// Raised when another configuration area is requested.
        /// </summary>
        public static readonly RoutedEvent ChangeItemSelectedEvent = EventManager.
            RegisterRoutedEvent("ChangeItemSelected", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(ConfigStartContentItem));

        /// <summary>
        /// Scanner model shared by every method here; all of them dereference it, so SetScanner
        /// must have assigned it first.
        /// </summary>
        private Scanner DOMScannerObj;
        /// <summary>
        /// Maps a cable group Name to its display Title; filled by CasheCableSettings and read by
        /// ShowCablesNameText to turn configured cable names into labels.
        /// </summary>
        private SortedDictionary<String, String> _ConfiguredCablesCashe;
        NGConfigNameAndNotesPanel _NameAndNotes;
        NGConfigCableConnectionPanel _CableConn;
        NGConfigScannerParameterPanel _ScannerParamSymbologies;
        NGConfigScannerParameterPanel _ScannerParamModifyData;
        NGConfigScannerParameterPanel _ScannerParamGeneral;
        NGConfigScannerParameterPanel _ScannerParamPrintOptions;
        NGConfigScannerParameterPanel _ScannerParamLoadAndPrint;

        /// <summary>
        /// List index of each dynamic group panel mapped to that panel's hash code; rebuilt by
        /// ArrangeConfigSummaryItems.
        /// </summary>
        Dictionary<int, int> _DynamicContent;

        /// <summary>
        /// List index of each fixed summary panel, keyed by the configuration area it represents;
        /// rebuilt by ArrangeConfigSummaryItems.
        /// </summary>
        Dictionary<GlobalEnumerations.ConfigurationGenericActions, int> _FullContent;
        /// <summary>
        /// Only stored and returned through the DLSetting property.
        /// </summary>
        bool _DLSetting;

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigStartContentItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaced with a new dictionary on each ArrangeConfigSummaryItems call, so a reference
        /// taken before that call goes stale.
        /// </summary>
        public Dictionary<int, int> DynamicContent
        {
            get { return _DynamicContent; }
            set { _DynamicContent = value; }
        }

        /// <summary>
        /// Replaced with a new dictionary on each ArrangeConfigSummaryItems call; a value is the
        /// list index a panel got when it was added.
        /// </summary>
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
        /// Sets scanner
        /// </summary>
        public void SetScanner(ref Scanner scanner)
        {
            //Set ChangeItemSelected event
            this.AddHandler(NGConfigTabContent.NGConfigScannerParameterPanel.ChangeItemSelectedEventMD, new System.Windows.RoutedEventHandler(OnSummaryMenuLeftChangeItemRequest));
            // The order below matters: the cable cache must exist before
            // UpdateConfigurationSummary reaches ShowCablesNameText. ArrangeConfigSummaryItems
            // must create the panels before SetFactoryDefaultsState touches them.
            DOMScannerObj = scanner;
            // Also compacts the scanner's ConfiguredCables slots as a side effect before any
            // display code reads them.
            CasheCableSettings();
            //init the summart content
            ArrangeConfigSummaryItems();
            //update the view
            UpdateConfigurationSummary();

        }

        /// <summary>
        /// Creates panels only for the SYMBOLOGIES, CABLE and GENERAL groups the scanner actually
        /// has, matched case-insensitively; areas without a group keep a null panel and are skipped
        /// later. Any exception ends the loop silently, so panels for groups after the failing one
        /// stay null.
        /// </summary>
        private void InitParamMembers()
        {
            try
            {
                for (int i = 0; i < DOMScannerObj.ScannerParameters.Count; ++i)
                {
                    // Compares the full runtime type name, so only objects whose exact type is
                    // ParameterGroup pass, not derived types.
                    if (DOMScannerObj.ScannerParameters[i].Item.GetType().ToString() == "NGSolutionGlobals.ParameterGroup")
                    {
                        ParameterGroup pGroup = DOMScannerObj.ScannerParameters[i].Item as ParameterGroup;

                        if (pGroup != null && !pGroup.Name.ToUpper().Equals("HIDDEN"))
                        {
                            switch (pGroup.Name.ToUpper())
                            {
                                case "SYMBOLOGIES":
                                    _ScannerParamSymbologies = new NGConfigScannerParameterPanel();
                                    break;
                                case "CABLE":
                                    _CableConn = new NGConfigCableConnectionPanel();
                                    break;
                                case "GENERAL":
                                    _ScannerParamGeneral = new NGConfigScannerParameterPanel();
                                    break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Arranges the controls displaying the current configured status
        /// </summary>
        private void ArrangeConfigSummaryItems()
        {
            // Both index maps start empty here; every Add below records the position the panel
            // just received, so the insertion order fixes the indexes.
            DynamicContent = new Dictionary<int, int>();
            FullContent = new Dictionary<GlobalEnumerations.ConfigurationGenericActions, int>();
            InitParamMembers();

            //Name and notes item *** Should be the first item in the list view
            _NameAndNotes = new NGConfigNameAndNotesPanel();
            // Always at index 0. Example: with cable and symbology groups but no data-formatting
            // support, Cables gets 1, Symbologies 2, and the first dynamic group 3.
            this.lvSummaryList.Items.Add(_NameAndNotes);
            FullContent.Add(GlobalEnumerations.ConfigurationGenericActions.NameAndNotes, lvSummaryList.Items.IndexOf(_NameAndNotes));

            //Cables panel *** Should be the second item in the list view
            if (_CableConn != null)
            {
                // Added only when InitParamMembers found a CABLE group.
                this.lvSummaryList.Items.Add(_CableConn);
                FullContent.Add(GlobalEnumerations.ConfigurationGenericActions.Cables, lvSummaryList.Items.IndexOf(_CableConn));
            }

            //Symbologies Category *** Should be the third item in the list view
            if (_ScannerParamSymbologies != null)
            {
                _ScannerParamSymbologies.SetTextValues(NGConfigTabContent.Properties.NGConfigTabContentRes.SymbologiesBarCodeT_Message,
                                                       NGConfigTabContent.Properties.NGConfigTabContentRes.FactoryDefaultSettin_Message,
                                                       NGConfigTabContent.Properties.NGConfigTabContentRes.EnableDisableTheSca_Message);
                this.lvSummaryList.Items.Add(_ScannerParamSymbologies);
                FullContent.Add(GlobalEnumerations.ConfigurationGenericActions.Symbologies,
                                lvSummaryList.Items.IndexOf(_ScannerParamSymbologies));
            }

            //Modify data Category *** Should be the 4th item in the list view
            if (DOMScannerObj.IsADFSupported || DOMScannerObj.IsDLSupported || DOMScannerObj.IsMDFSupported || DOMScannerObj.IsUDISupported)
            {
                // Shown when any of the four data-formatting support flags is set; the same panel
                // later serves the ModifyData, MDF and UDI actions.
                _ScannerParamModifyData = new NGConfigScannerParameterPanel();
                _ScannerParamModifyData.SetTextValues(NGConfigTabContent.Properties.NGConfigTabContentRes.ModifyData,
                                                      NGConfigTabContent.Properties.NGConfigTabContentRes.NoRules,
                                                      NGConfigTabContent.Properties.NGConfigTabContentRes.ForCompatibilityWith_Message);
                this.lvSummaryList.Items.Add(_ScannerParamModifyData);
                FullContent.Add(GlobalEnumerations.ConfigurationGenericActions.ModifyData, lvSummaryList.Items.IndexOf(_ScannerParamModifyData));
            }

            //Iterate on parameter groups add all others
            for (int i = 0; i < DOMScannerObj.ScannerParameters.Count; ++i)
            {
                // Every remaining group that is not HIDDEN and has no fixed panel gets its own
                // panel, in the scanner's parameter order.
                if (DOMScannerObj.ScannerParameters[i].Item.GetType().ToString() == "NGSolutionGlobals.ParameterGroup")
                {
                    ParameterGroup pGroup = DOMScannerObj.ScannerParameters[i].Item as ParameterGroup;

                    // Names are upper-cased before comparing, so "Imaging" and "IMAGING" take the
                    // same branch.
                    if (pGroup != null && 
                        !pGroup.Name.ToUpper().Equals("HIDDEN") &&
                        !pGroup.Name.ToUpper().Equals("SYMBOLOGIES") &&
                        !pGroup.Name.ToUpper().Equals("GENERAL") &&
                        !pGroup.Name.ToUpper().Equals("CABLE"))
                    {
                        if (pGroup.Name.ToUpper().Equals("IMAGING"))
                        {
                            // Imaging uses a resource title rather than pGroup.Title;
                            // UpdateConfigurationSummary passes the same resource title so the
                            // DynamicGroup title match still finds this panel.
                            NGConfigScannerParameterPanel imagingPanel = new NGConfigScannerParameterPanel();
                            imagingPanel.SetTextValues(NGConfigTabContent.Properties.NGConfigTabContentRes.Imaging,
                                                        NGConfigTabContent.Properties.NGConfigTabContentRes.FactoryDefaultSettin_Message,
                                                        NGConfigTabContent.Properties.NGConfigTabContentRes.ImagingSettingsLikeI_Message);
                            this.lvSummaryList.Items.Add(imagingPanel);

                            // The key is the panel's list index and the value its hash code;
                            // GetItemTitle uses the hash to get back to the panel and read its
                            // name.
                            DynamicContent.Add(lvSummaryList.Items.IndexOf(imagingPanel), imagingPanel.GetHashCode());
                            imagingPanel = null;
                        }
                        else if (pGroup.Name.ToUpper().Equals("BLUETOOTH"))
                        {
                            NGConfigScannerParameterPanel bluetoothPanel = new NGConfigScannerParameterPanel();
                            bluetoothPanel.SetTextValues(NGConfigTabContent.Properties.NGConfigTabContentRes.WirelessBluetooth,
                                                        NGConfigTabContent.Properties.NGConfigTabContentRes.FactoryDefaultSettin_Message,
                                                        NGConfigTabContent.Properties.NGConfigTabContentRes.SettingsLikeRadioCha_Message);
                            this.lvSummaryList.Items.Add(bluetoothPanel);

                            DynamicContent.Add(lvSummaryList.Items.IndexOf(bluetoothPanel), bluetoothPanel.GetHashCode());
                            bluetoothPanel = null;
                        }
                        else
                        {
                            // Generic groups show the group's own Title and Description, so status
                            // updates must pass pGroup.Title to find this panel again.
                            NGConfigScannerParameterPanel groupPanel = new NGConfigScannerParameterPanel();
                            groupPanel.SetTextValues(pGroup.Title,
                                                         NGConfigTabContent.Properties.NGConfigTabContentRes.FactoryDefaultSettin_Message,
                                                         pGroup.Description);
                            this.lvSummaryList.Items.Add(groupPanel);

                            DynamicContent.Add(lvSummaryList.Items.IndexOf(groupPanel), groupPanel.GetHashCode());
                            groupPanel = null;
                        }
                    }
                }
            }

            //General
            if (_ScannerParamGeneral != null)
            {
                 _ScannerParamGeneral.SetTextValues(NGConfigTabContent.Properties.NGConfigTabContentRes.General,
                                        NGConfigTabContent.Properties.NGConfigTabContentRes.FactoryDefaultSettin_Message,
                                        NGConfigTabContent.Properties.NGConfigTabContentRes.AdditionalSettingsLi_Message);
                this.lvSummaryList.Items.Add(_ScannerParamGeneral);
                FullContent.Add(GlobalEnumerations.ConfigurationGenericActions.General, lvSummaryList.Items.IndexOf(_ScannerParamGeneral));
            }
            ////Print groups
            _ScannerParamPrintOptions = new NGConfigScannerParameterPanel();
            // Printing options panel is always created and listed, with a single space as its
            // status text; it is placed after General, whatever groups exist.
            _ScannerParamPrintOptions.SetTextValues(NGConfigTabContent.Properties.NGConfigTabContentRes.PrintingOptions,
                                    " ",
                                    NGConfigTabContent.Properties.NGConfigTabContentRes.PrintingAndPaperOpti_Message);
            this.lvSummaryList.Items.Add(_ScannerParamPrintOptions);
            FullContent.Add(GlobalEnumerations.ConfigurationGenericActions.PrintingOptions, lvSummaryList.Items.IndexOf(_ScannerParamPrintOptions));

            // The load-and-print panel is built and recorded in FullContent but not added to
            // lvSummaryList.
            _ScannerParamLoadAndPrint = new NGConfigScannerParameterPanel();
            _ScannerParamLoadAndPrint.SetTextValues(NGConfigTabContent.Properties.NGConfigTabContentRes.LoadAndPrint,
                                                    " ",
                                                    NGConfigTabContent.Properties.NGConfigTabContentRes.FromHereYouCanProgra_Message);
            FullContent.Add(GlobalEnumerations.ConfigurationGenericActions.LoadAndPrint, lvSummaryList.Items.IndexOf(_ScannerParamLoadAndPrint));
        }

        #region Methods

        /// <summary>
        /// Folds the preferred-symbol (MDF) state into the SYMBOLOGIES group's VariationFromDefault
        /// count, so Symbologies shows as modified when only that setting differs. Only valid MDF
        /// data with a preferred symbol is considered.
        /// </summary>
        private void UpdatePSVariationFromDefault()
        {
            if (DOMScannerObj.MDFParameterCat != null && DOMScannerObj.MDFParameterCat.IsValid)
            {
                if (DOMScannerObj.MDFParameterCat.PreferredSymbol != null)
                {
                    //Update symbology variation
                    if (DOMScannerObj.RawParameterGroups.ContainsKey("SYMBOLOGIES"))
                    {
                        NGSolutionGlobals.RawParameterGroup rpGroup = DOMScannerObj.RawParameterGroups["SYMBOLOGIES"];

                        if (rpGroup != null)
                        {
                            if (
                                !DOMScannerObj.MDFParameterCat.IsPSDefault())
                            {
                                // Adds at most one to the count, and only when nothing else had
                                // changed it. ChangedByPS records that this increment came from
                                // here. Example: count 0 with non-default PS becomes 1 with
                                // ChangedByPS true. A count already at 2 is left alone.
                                if (rpGroup.VariationFromDefault == 0)
                                {
                                    ++rpGroup.VariationFromDefault;
                                    rpGroup.ChangedByPS = true;
                                }
                            }
                            else if (rpGroup.VariationFromDefault > 0 && rpGroup.ChangedByPS)
                            {
                                // Undoes only the increment made above. Example: count 1 with
                                // ChangedByPS true and PS back at default returns to 0, so other
                                // changes are never subtracted.
                                --rpGroup.VariationFromDefault;
                                rpGroup.ChangedByPS = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the view of the configuration summary
        /// </summary>
        public void UpdateConfigurationSummary()
        {
            // Refreshes every panel from the raw groups, then refreshes name and notes, the cable
            // rows and the modify-data panel. Call it again after the scanner model changes.
            foreach (NGSolutionGlobals.RawParameterGroup pGroup in DOMScannerObj.RawParameterGroups.Values)
            {
                if (pGroup.CategoryName.ToUpper() == "CABLE")
                {
                    // Cables count as factory default only when the configured cable set equals
                    // the default set and the group has no other variation.
                    if (DOMScannerObj.ConfiguredCables.EqualSortedDict(DOMScannerObj.DefaultCables))
                    {
                        this.SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions.Cables, (pGroup.VariationFromDefault == 0), pGroup.Title);
                    }
                    else
                    {
                        this.SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions.Cables, false, pGroup.Title);
                    }
                }
                else if (pGroup.CategoryName.ToUpper() == "SYMBOLOGIES")
                {
                    // Must run before the check below so the count already includes the
                    // preferred-symbol state.
                    UpdatePSVariationFromDefault();

                    this.SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions.Symbologies, (pGroup.VariationFromDefault == 0), pGroup.Title);
                }
                else if (pGroup.CategoryName.ToUpper() == "GENERAL")
                {
                    this.SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions.General, (pGroup.VariationFromDefault == 0), pGroup.Title);
                }
                else if (pGroup.CategoryName.ToUpper() == "IMAGING")
                {
                    // Imaging and Bluetooth pass the resource titles their panels were created
                    // with; the DynamicGroup case matches panels by title, and pGroup.Title would
                    // not match them.
                    this.SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions.DynamicGroup, (pGroup.VariationFromDefault == 0), NGConfigTabContent.Properties.NGConfigTabContentRes.Imaging);
                }
                else if (pGroup.CategoryName.ToUpper() == "BLUETOOTH")
                {
                    this.SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions.DynamicGroup, (pGroup.VariationFromDefault == 0), NGConfigTabContent.Properties.NGConfigTabContentRes.WirelessBluetooth);
                }
                else
                {//Any other group
                    // Groups with no list panel, such as a HIDDEN group, find no title match in
                    // the DynamicGroup case and change nothing.
                    this.SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions.DynamicGroup, (pGroup.VariationFromDefault == 0), pGroup.Title);
                }
            }

            // Runs after the loop; UpdateModifyData sets the modify-data star itself from the
            // formatting categories.
            UpdateNameNotes();
            UpdateCableSettingsStatus();
            UpdateModifyData();
        }

        /// <summary>
        ///This methid will recieve the selected item and will turn 'on' the modified star
        /// if the item is non factory default
        /// </summary>
        /// <param name="CategoryModified"></param>
        /// <param name="isFactoryDefault"></param>
        public void SetFactoryDefaultsState(GlobalEnumerations.ConfigurationGenericActions CategoryModified, bool isFactoryDefault,
            string title
            )
        {
            // The star is shown for any non-default state and collapsed for factory default.
            // Panels reached below also get "Factory default" or "Custom settings" as status text,
            // through UpdateCategoryStatusDescription.
            System.Windows.Visibility StarVisibility = System.Windows.Visibility.Visible;
            if (isFactoryDefault)
            {
                StarVisibility = System.Windows.Visibility.Collapsed;
            }

            switch (CategoryModified)
            {
                // Uses the panel without a null check; it is always created by
                // ArrangeConfigSummaryItems, which must run first.
                case GlobalEnumerations.ConfigurationGenericActions.NameAndNotes:
                    _NameAndNotes.setStatus(StarVisibility);
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.Cables:
                    if (_CableConn != null)
                    {
                        _CableConn.setStatus(StarVisibility);
                    }
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.Symbologies:
                    if (_ScannerParamSymbologies != null)
                    {
                        _ScannerParamSymbologies.setStatus(StarVisibility);
                        _ScannerParamSymbologies.SetTextValues("",
                                                               this.UpdateCategoryStatusDescription(isFactoryDefault),
                                                               "");
                    }
                    break;

                // ModifyData, MDF and UDI all drive the one modify-data panel, so whichever is
                // reported last sets its star.
                case GlobalEnumerations.ConfigurationGenericActions.ModifyData:
                    if (_ScannerParamModifyData != null)
                    {
                        _ScannerParamModifyData.setStatus(StarVisibility);
                    }
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.MDF:
                    if (_ScannerParamModifyData != null)
                    {
                        _ScannerParamModifyData.setStatus(StarVisibility);
                    }
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.UDI:
                    if (_ScannerParamModifyData != null)
                    {
                        _ScannerParamModifyData.setStatus(StarVisibility);
                    }
                    break;


                case GlobalEnumerations.ConfigurationGenericActions.General:
                    if (_ScannerParamGeneral != null)
                    {
                        _ScannerParamGeneral.setStatus(StarVisibility);
                        _ScannerParamGeneral.SetTextValues("",
                                                           this.UpdateCategoryStatusDescription(isFactoryDefault),
                                                           "");
                    }
                    break;

                // Created unconditionally in ArrangeConfigSummaryItems, so no null check is needed
                // once that has run.
                case GlobalEnumerations.ConfigurationGenericActions.PrintingOptions:
                    _ScannerParamPrintOptions.setStatus(StarVisibility);
                    break;

                case GlobalEnumerations.ConfigurationGenericActions.DynamicGroup:
                    // Updates every dynamic panel whose displayed name equals title. Each entry's
                    // hash code is resolved back to a name through GetItemTitle, and the list
                    // entry at the stored index is cast and updated.
                    foreach (var item in this.DynamicContent)
                    {
                        if (GetItemTitle(item.Value) == title)
                        {
                            new NGConfigScannerParameterPanel();
                            NGConfigScannerParameterPanel scannerParameter = (NGConfigScannerParameterPanel)lvSummaryList.Items[item.Key];
                            scannerParameter.setStatus(StarVisibility);
                            scannerParameter.SetTextValues("",
                                                           this.UpdateCategoryStatusDescription(isFactoryDefault),
                                                           ""); 
                        }
                    }

                    break;

                // Load-and-print carries no status, so this action leaves every panel unchanged.
                case GlobalEnumerations.ConfigurationGenericActions.LoadAndPrint:
                    break;
            }
        }

        /// <summary>
        /// Scans DynamicContent for the first entry whose value equals HashCode and returns the
        /// name of the panel at that entry's list index. It returns an empty string when no entry
        /// matches.
        /// </summary>
        public string GetItemTitle(int HashCode)
        {
            string TitleText = "";
            foreach (var item in this.DynamicContent)
            {
                if (item.Value == HashCode)
                {
                    new NGConfigScannerParameterPanel();
                    NGConfigScannerParameterPanel scannerParameter = (NGConfigScannerParameterPanel)lvSummaryList.Items[item.Key];
                    TitleText = scannerParameter.GetItemName();
                    break;
                }
            }
            return TitleText;
        }

        /// <summary>
        /// Chooses the status line a category panel shows: the factory-default message or the
        /// custom-settings text.
        /// </summary>
        private string UpdateCategoryStatusDescription(bool isFactoryDefault)
        {
            if (isFactoryDefault)
            {
                return (NGConfigTabContent.Properties.NGConfigTabContentRes.FactoryDefaultSettin_Message);
            }

            return (NGConfigTabContent.Properties.NGConfigTabContentRes.CustomSettings);
        }
        #endregion Methods

        #region Events

        /// <summary>
        /// Defines the ChangeItemSelected event
        /// </summary>
        public event RoutedEventHandler ChangeItemSelected
        {
            // CLR wrapper that lets handlers subscribe with ordinary event syntax to the bubbling
            // routed event registered above.
            add { AddHandler(ChangeItemSelectedEvent, value); }
            remove { RemoveHandler(ChangeItemSelectedEvent, value); }
        }

        /// <summary>
        /// Event handler for the modify data item selection.
        /// Requests the modify data area when data formatting is available.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void OnSummaryMenuLeftChangeItemRequest(object sender, RoutedEventArgs e)
        {
            // Forwards a panel's request as ModifyData only if some data-formatting category
            // exists. DL parsing counts only when it is also supported; otherwise the request is
            // dropped.
            if (DOMScannerObj.ADFParameterCat != null || (DOMScannerObj.DLParsingParameterCat != null && DOMScannerObj.DLParsingParameterCat.IsSupported) || DOMScannerObj.MDFParameterCat != null || DOMScannerObj.UdiParameterCat != null)
            {
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.ModifyData);
            }
        }

        /// <summary>
        /// Raise change item request event
        /// </summary>
        private void RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions AreaChoice)
        {
            // Packs the chosen area into the shared routed-event args so handlers up the tree can
            // tell which area was asked for.
            NGSolutionGlobals.NGConfigChangeItemRoutedEventArgs RouteEvntArgs = new NGSolutionGlobals.NGConfigChangeItemRoutedEventArgs();
            RouteEvntArgs.ChangeItem = AreaChoice;
            RouteEvntArgs.RoutedEvent = ConfigStartContentItem.ChangeItemSelectedEvent;
            // This control is set as Source, so handlers up the tree see the summary control
            // rather than the inner panel that started the request.
            RouteEvntArgs.Source = this;
            this.RaiseEvent(RouteEvntArgs);
        }

        /// <summary>
        /// Fills the cable rows only when a cable panel exists. At factory default the default
        /// cable set is shown, otherwise the configured set.
        /// </summary>
        private void UpdateCableSettingsStatus()
        {
            if (_CableConn != null)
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
        }

        /// <summary>
        /// Decides factory default by comparing the cable parameter's default and current values
        /// after both pass through FillBuffer; the result is false when the scanner has no cable
        /// parameter. This check also rewrites ConfiguredCables when the values match.
        /// </summary>
        private bool IsCableSettingFactoryDefault()
        {
            bool result = false;

            if (DOMScannerObj.RawParameterDictionary.ContainsKey(Scanner.CableParameter))
            {
                String defaultStateCab = DOMScannerObj.RawParameterDictionary[Scanner.CableParameter].DefaultValue.Value;
                String actualStateCab = DOMScannerObj.RawParameterDictionary[Scanner.CableParameter].CurrentValue.Value;

                // Both values go through the same FillBuffer call, so the equality below compares
                // like with like.
                defaultStateCab = NGApplicationManager.ApplicationManager.GetManager().FillBuffer(defaultStateCab);
                actualStateCab = NGApplicationManager.ApplicationManager.GetManager().FillBuffer(actualStateCab);

                // Cable names derived from the default value; only its keys are used, and only
                // when the check succeeds.
                Dictionary<String, List<String>> def = NGApplicationManager.ApplicationManager.GetManager().AddDefaultCables(defaultStateCab, DOMScannerObj);

                result = defaultStateCab == actualStateCab;

                if (result)
                {
                    int index = 0;

                    // Writes default cable names into ConfiguredCables in key order with NUL
                    // characters trimmed. The first key goes to slot 0, the second to slot 1, and
                    // so on. Only slots that already exist are written, so no new slots are added.
                    foreach (String key in def.Keys)
                    {
                        if (DOMScannerObj.ConfiguredCables.ContainsKey(index) == true)
                        {
                            DOMScannerObj.ConfiguredCables[index] = key.Trim(new char[] { '\0' });
                        }
                        index++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Shows cables names
        /// </summary>
        /// <param name="cables"></param>
        private void ShowCablesNameText(SortedDictionary<int, string> cables)
        {
            // Requires keys 1, 2 and 3 in the passed dictionary and modifies it in place. A single
            // left shift fills an empty slot from the next one. Example: "", "A", "B" becomes "A",
            // "B", "". With only slot 3 filled, the value ends in slot 2 and slot 1 stays empty.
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

            // Cable slots 1, 2 and 3 map to panel rows 2, 3 and 4. Rows after the last filled slot
            // are cleared with visibility false, so the shown rows always start at row 2 without
            // gaps.
            if (cables[1].Trim() != "")
            {
                // The reboot-default cable gets the label from tbkSetAsRebootDefault and a
                // trailing " *". Each name must be a key in the title cache, or the lookup throws.
                if (cables[1].Trim().Equals(DOMScannerObj.RebootDefaultCable))
                {
                    _CableConn.UpdateCableConnections(this.tbkSetAsRebootDefault.Text, _ConfiguredCablesCashe[cables[1]] + " *", true, 2);
                }
                else
                {
                    _CableConn.UpdateCableConnections(null, _ConfiguredCablesCashe[cables[1]], true, 2);
                }
                if (cables[2].Trim() != "")
                {
                    if (cables[2].Trim().Equals(DOMScannerObj.RebootDefaultCable))
                    {
                        _CableConn.UpdateCableConnections(this.tbkSetAsRebootDefault.Text, _ConfiguredCablesCashe[cables[2]] + " *", true, 3);
                    }
                    else
                    {
                        _CableConn.UpdateCableConnections(null, _ConfiguredCablesCashe[cables[2]], true, 3);
                    }
                    if (cables[3].Trim() != "")
                    {
                        if (cables[3].Trim().Equals(DOMScannerObj.RebootDefaultCable))
                        {
                            _CableConn.UpdateCableConnections(tbkSetAsRebootDefault.Text, _ConfiguredCablesCashe[cables[3]] + " *", true, 4);
                        }
                        else
                        {
                            _CableConn.UpdateCableConnections(null, _ConfiguredCablesCashe[cables[3]], true, 4);
                        }
                    }
                    else
                    {
                        _CableConn.UpdateCableConnections(null, "", false, 4);
                    }
                }
                else
                {
                    // Only the first cable is set, so rows 3 and 4 are cleared.
                    _CableConn.UpdateCableConnections(null, "", false, 3);
                    _CableConn.UpdateCableConnections(null, "", false, 4);
                }
            }
            else
            {
                // No cable is set, so rows 2 to 4 are all cleared.
                _CableConn.UpdateCableConnections(null, "", false, 2);
                _CableConn.UpdateCableConnections(null, "", false, 3);
                _CableConn.UpdateCableConnections(null, "", false, 4);
            }
        }

        /// <summary>
        /// Creates the title cache once and keeps it across calls, adding names without removing
        /// any. It first compacts the scanner's ConfiguredCables with the same single left shift
        /// that ShowCablesNameText uses.
        /// </summary>
        private void CasheCableSettings()
        {
            if (_ConfiguredCablesCashe == null)
            {
                _ConfiguredCablesCashe = new SortedDictionary<String, String>();
            }

            // Requires ConfiguredCables to have keys 1, 2 and 3; the shift changes the scanner's
            // own dictionary, not a copy.
            if (DOMScannerObj.ConfiguredCables[1] == "" && DOMScannerObj.ConfiguredCables[2] != "")
            {
                DOMScannerObj.ConfiguredCables[1] = DOMScannerObj.ConfiguredCables[2];
                DOMScannerObj.ConfiguredCables[2] = "";
            }

            if (DOMScannerObj.ConfiguredCables[2] == "" && DOMScannerObj.ConfiguredCables[3] != "")
            {
                DOMScannerObj.ConfiguredCables[2] = DOMScannerObj.ConfiguredCables[3];
                DOMScannerObj.ConfiguredCables[3] = "";
            }



            // Looks for the CABLE group whose UIType is CATEGORY, then its child groups with
            // UIType CABLE. Each grandchild group's Name and Title go into the cache.
            for (int i = 0; i < DOMScannerObj.ScannerParameters.Count; i++)
            {
                ParameterGroup MainPGroup = DOMScannerObj.ScannerParameters[i].Item as ParameterGroup;

                if (MainPGroup != null && MainPGroup.Name.ToUpper() == "CABLE" && MainPGroup.UIType.ToUpper() == "CATEGORY")
                {
                    foreach (ParameterItem pItem in MainPGroup.Items)
                    {
                        if (pItem.ItemType == GlobalEnumerations.NGItemTypes.ParameterGroup)
                        {
                            ParameterGroup currentCableGroup = pItem.Item as ParameterGroup;

                            if (currentCableGroup != null && currentCableGroup.UIType.ToUpper() == "CABLE")
                            {
                                foreach (ParameterItem PI in currentCableGroup.Items)
                                {
                                    ParameterGroup PG = PI.Item as ParameterGroup;
                                    if (PG != null)
                                    {
                                        // The first title seen for a name wins; a duplicate name
                                        // later in the tree is ignored.
                                        if (!_ConfiguredCablesCashe.ContainsKey(PG.Name))
                                        {
                                            _ConfiguredCablesCashe.Add(PG.Name, PG.Title);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update name and notes
        /// </summary>
        private void UpdateNameNotes()
        {
            // Three separate setText calls, each passing only its own values and null for the
            // others.
            SetConfigNameText(DOMScannerObj.ConfigName);
            SetNotesText(DOMScannerObj.Notes);
            SetVersionText(DOMScannerObj.ConfigFileVersion);
        }

        /// <summary>
        /// Set name text
        /// </summary>
        /// <param name="FileName"></param>
        private void SetConfigNameText(string FileName)
        {
            _NameAndNotes.setText(FileName, null, null, null);
        }

        /// <summary>
        /// Set notes text
        /// </summary>
        /// <param name="Notes"></param>
        private void SetNotesText(string Notes)
        {
            // The notes text is passed in both the second and third positions.
            _NameAndNotes.setText(null, Notes, Notes, null);
        }

        /// <summary>
        /// Set version text
        /// </summary>
        /// <param name="Version"></param>
        public void SetVersionText(string Version)
        {
            _NameAndNotes.setText(null, null, null, Version);
        }

        /// <summary>
        /// Resets the panel to "No rules" with no star, then checks ADF, MDF, UDI and DL in that
        /// order. A later matching category overwrites the text, so any custom rule in them shows
        /// "Custom settings" with a star.
        /// </summary>
        private void UpdateModifyData()
        {
            if (_ScannerParamModifyData != null)
            {
                // Without any recognised setting the panel shows the unmodified state.
                _ScannerParamModifyData.SetTextValues("", NGConfigTabContent.Properties.NGConfigTabContentRes.NoRules, "");
                _ScannerParamModifyData.setStatus(System.Windows.Visibility.Collapsed);

                if (DOMScannerObj.ADFParameterCat != null)
                {
                    switch (DOMScannerObj.ADFParameterCat.ADFSetting)
                    {
                        case GlobalEnumerations.DataFormattingSettings.default_adf:
                            _ScannerParamModifyData.SetTextValues("", NGConfigTabContent.Properties.NGConfigTabContentRes.NoRules, "");
                            _ScannerParamModifyData.setStatus(System.Windows.Visibility.Collapsed);
                            break;
                        // Enter and tab return at once, so the later MDF, UDI and DL checks cannot
                        // replace their specific text. Example: ADF tab plus a UPC-A MDF rule
                        // still shows "Append a tab key".
                        case GlobalEnumerations.DataFormattingSettings.enter_adf:
                            _ScannerParamModifyData.SetTextValues("", NGConfigTabContent.Properties.NGConfigTabContentRes.AppendAnEnterKey, "");
                            _ScannerParamModifyData.setStatus(System.Windows.Visibility.Visible);
                            return;
                        case GlobalEnumerations.DataFormattingSettings.tab_adf:
                            _ScannerParamModifyData.SetTextValues("", NGConfigTabContent.Properties.NGConfigTabContentRes.AppendATabKey, "");
                            _ScannerParamModifyData.setStatus(System.Windows.Visibility.Visible);
                            return;
                        // Any other ADF setting means custom rules. The code falls through, so a
                        // later category may set the same text again.
                        default:
                            _ScannerParamModifyData.SetTextValues("", NGConfigTabContent.Properties.NGConfigTabContentRes.CustomSettings, "");
                            _ScannerParamModifyData.setStatus(System.Windows.Visibility.Visible);
                            break;
                    }
                }
                //upc mdf
                if (DOMScannerObj.MDFParameterCat != null)
                {
                    // Only the product-code, UPC-E and UPC-A settings count as custom; any other
                    // MDF value keeps what ADF set.
                    switch (DOMScannerObj.MDFParameterCat.MDFSetting)
                    {
                        case GlobalEnumerations.DataFormattingSettings.productcode_mdf:
                        case GlobalEnumerations.DataFormattingSettings.upcecode_mdf:
                        case GlobalEnumerations.DataFormattingSettings.upcacode_mdf:
                            _ScannerParamModifyData.SetTextValues("", NGConfigTabContent.Properties.NGConfigTabContentRes.CustomSettings, "");
                            _ScannerParamModifyData.setStatus(System.Windows.Visibility.Visible);
                            break;
                    }
                }
                //udi mdf
                if (DOMScannerObj.UdiParameterCat != null)
                {
                    // Each of these four UDI settings marks the data as custom; any other value
                    // keeps the earlier state.
                    switch (DOMScannerObj.UdiParameterCat.UDISetting)
                    {
                        case GlobalEnumerations.DataFormattingSettings.Si_Rules:
                        case GlobalEnumerations.DataFormattingSettings.Ignore_Rules:
                        case GlobalEnumerations.DataFormattingSettings.automotive_ind:
                        case GlobalEnumerations.DataFormattingSettings.health_ind:
                            _ScannerParamModifyData.SetTextValues("", NGConfigTabContent.Properties.NGConfigTabContentRes.CustomSettings, "");
                            _ScannerParamModifyData.setStatus(System.Windows.Visibility.Visible);
                            break;
                    }
                }

                //DL
                if (DOMScannerObj.DLParsingParameterCat != null && DOMScannerObj.DLParsingParameterCat.IsSupported)
                {
                    // DL parsing is considered only when supported; only the Track 1 and Track 2
                    // settings mark the data as custom.
                    switch (DOMScannerObj.DLParsingParameterCat.DLSetting)
                    {
                        case GlobalEnumerations.DataFormattingSettings.eDL_Track1:
                        case GlobalEnumerations.DataFormattingSettings.eDL_Track2:
                            _ScannerParamModifyData.SetTextValues("", NGConfigTabContent.Properties.NGConfigTabContentRes.CustomSettings, "");
                            _ScannerParamModifyData.setStatus(System.Windows.Visibility.Visible);
                            break;
                    }
                }
            }
        }

        #endregion Events
    }
}
