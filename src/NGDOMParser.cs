/*
 * Turns the scanner's parameter tree into editing controls twice. The DOMParser overloads fill
 * each screen's selector with one stacked panel per group and index every screen control by
 * parameter ID in ScreenControls. CreateParamList wraps each parameter's own, separate control in
 * a search row labelled with its category path. Both sets of controls edit the same Parameter
 * objects, so after an edit in one view the Update methods refresh the other. Screen controls are
 * found through the index, while search controls are found by walking every row each time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NGCompositeControls;
using NGSolutionGlobals;

namespace NGConfigTabContent
{
    /// <summary>
    /// Builds the parameter controls from the scanner's ParameterGroup trees: once for the category
    /// screens (DOMParser) and once for the search list (CreateParamList, one ConfigSearchItem per
    /// parameter). Both sets edit the same Parameter objects; the Update methods keep them in step.
    /// </summary>
    public class NGDOMParser
    {
        /// <summary>
        /// The scanner whose parameter tree, dictionaries, dependency rules and preferred-symbol
        /// data all the methods read.
        /// </summary>
        Scanner DOMScannerObj;
        /// <summary>Parameter ID to its controls on the category screens.</summary>
        Dictionary<string, List<NGParameterControl>> ScreenControls = new Dictionary<string, List<NGParameterControl>>();

        public NGDOMParser(Scanner scanner, RSMScanner connectedScanner)
        {
            DOMScannerObj = scanner;
        }

        /// <summary>
        /// Rows are only added here, so calling CreateParamList again on the same items adds a
        /// second row for each parameter.
        /// </summary>
        public ObservableCollection<ConfigSearchItem> SearchItems { get; } = new ObservableCollection<ConfigSearchItem>();

        /// <summary>
        /// Adds a search row for every parameter under items. A top-level call (mainCat "") takes the
        /// category and screen from the scanner's group that owns items.
        /// </summary>
        public void CreateParamList(IEnumerable<ParameterItem> items, bool isConfigOption, string mainCat, string subCat)
        {
            bool top = mainCat == "";
            if (top)
            {
                // OwnerGroup matches by reference to a group's Items collection. A top-level items
                // argument must be that very collection, not a copy or a query over it. Otherwise
                // owner is null and owner.Name throws.
                ParameterGroup owner = OwnerGroup(items);
                // Only a group listed directly in ConfigOptions counts. Everything under it is
                // then filed under main category "CONFIG PREFERENCES".
                isConfigOption = isConfigOption || DOMScannerObj.ConfigOptions.Any(i => i.Item == owner);
                mainCat = isConfigOption ? "CONFIG PREFERENCES" : owner.Name;
                // Sub-category naming works by depth. For a top group A containing group B, which
                // contains group C, the parameters of both B and C get the path "A / B". Only
                // groups one level down take their own name.
                subCat = owner.Name;
            }
            foreach (ParameterItem item in items)
            {
                ParameterGroup group = item.Item as ParameterGroup;
                Parameter parameter = item.Item as Parameter;
                if (group != null)
                    CreateParamList(group.Items, isConfigOption, mainCat, top ? group.Name : subCat);
                else if (parameter != null)
                {
                    UIElement control = CreateControl(parameter);
                    // HIDDEN parameters, and code lengths other than the first of their group,
                    // return no control and get no search row.
                    if (control == null)
                        continue;
                    StackPanel row = new StackPanel { Margin = new Thickness(2, 2, 2, 6) };
                    row.Children.Add(new TextBlock { Text = mainCat + " / " + subCat, FontSize = 10, Opacity = 0.7 });
                    row.Children.Add(control);
                    // A code-length box stands for all its lengths, so it is found by any of their titles.
                    string name = control is NGCodeLengthBox ? string.Join(", ", NGParameterControl.FindControls<NGRangeBox>(control).Select(b => b.CurrentObject.Title)) : parameter.Title;
                    // ScreenOf maps the main category to the screen that a double-click on this
                    // row opens.
                    SearchItems.Add(new ConfigSearchItem(row, parameter.ID, name, ScreenOf(mainCat, isConfigOption), mainCat, parameter, parameter.UiControlType, subCat));
                }
            }
        }

        /// <summary>Fills the cable screen: one cable (with its controls) per group inside a UIType "CABLE" group.</summary>
        public void DOMParser(IEnumerable<ParameterItem> items, ref NGCableSelector cableSelector)
        {
            // Only top-level groups whose UIType is "CABLE", in any case, are read. Each group
            // inside one becomes a cable, and plain parameters beside those groups are not shown.
            foreach (ParameterGroup cables in items.Select(i => i.Item as ParameterGroup).Where(g => g != null && g.UIType != null && g.UIType.ToUpper() == "CABLE"))
                foreach (ParameterGroup cable in cables.Items.Select(i => i.Item as ParameterGroup).Where(g => g != null))
                    cableSelector.AddCable(cable, BuildPanel(cable.Items));
        }

        /// <summary>Fills the symbologies screen; Tag keeps each control's name with its code type for SetSymbologySelection.</summary>
        public void DOMParser(IEnumerable<ParameterItem> items, ref NGVisualComboBox comboBox)
        {
            // Builds the map from parameter Title to the name of its top-level group, including
            // parameters in nested groups. Parameters directly under items are left out. When a
            // title repeats, the later group overwrites the earlier one.
            FillGroups(items, comboBox);
            Dictionary<string, string> groupOfControl = new Dictionary<string, string>();
            foreach (ParameterGroup group in items.Select(i => i.Item as ParameterGroup).Where(g => g != null))
                foreach (Parameter parameter in Parameters(group.Items))
                    groupOfControl[parameter.Title] = group.Name;
            comboBox.Tag = groupOfControl;
        }

        public void DOMParser(IEnumerable<ParameterItem> items, ref NGMasterDetail masterDetail)
        {
            FillGroups(items, masterDetail);
        }

        /// <summary>Shows the changed parameters' values in the screen controls.</summary>
        public void UpdateUIElementsForVariants(Dictionary<string, Parameter> changes)
        {
            // Only the dictionary's values are used. Each parameter is looked up by its own ID,
            // and a parameter with no screen control is skipped.
            foreach (Parameter parameter in changes.Values)
                foreach (NGParameterControl control in ControlsOf(parameter.ID))
                    Refresh(control, parameter);
        }

        /// <summary>Shows the values of one search row from the raw parameters or the config options.</summary>
        public void UpdateUIElementsForSearch(ConfigSearchItem item, bool isConfigOption)
        {
            // Each control in the row is looked up by its parameter ID in the chosen dictionary. A
            // control whose ID is absent keeps its current display.
            Dictionary<string, Parameter> source = isConfigOption ? DOMScannerObj.ConfigOptionsDictionary : DOMScannerObj.RawParameterDictionary;
            Parameter parameter;
            foreach (NGParameterControl control in NGParameterControl.FindControls<NGParameterControl>(item.Element))
                if (control.CurrentObject != null && source.TryGetValue(control.CurrentObject.ID, out parameter))
                    Refresh(control, parameter);
        }

        public void UpdateProperties(Dictionary<string, GlobalEnumerations.ConfigurablePropertySettings> properties)
        {
            foreach (KeyValuePair<string, GlobalEnumerations.ConfigurablePropertySettings> property in properties)
                foreach (NGParameterControl control in ControlsOf(property.Key))
                    SetProperty(control, property.Value);
        }

        public void UpdatePropertiesForSearch(Dictionary<string, GlobalEnumerations.ConfigurablePropertySettings> properties)
        {
            foreach (KeyValuePair<string, GlobalEnumerations.ConfigurablePropertySettings> property in properties)
                foreach (NGParameterControl control in SearchControls(property.Key))
                    SetProperty(control, property.Value);
        }

        /// <summary>Shows the slowest-decode-image selection in the other view's control of id.</summary>
        public void UpdateSDIControl(string id, bool fromSearch)
        {
            // fromSearch true means the edit came from the search list, so the screen controls are
            // refreshed, and otherwise the search controls are. Each control redraws from its own
            // CurrentObject.
            foreach (NGParameterControl control in fromSearch ? ControlsOf(id) : SearchControls(id))
                Refresh(control, control.CurrentObject);
        }

        /// <summary>Shows the scan-tone value (stored by StoreScanTone) in the other view's control of id.</summary>
        public void UpdateScanToneElements(string id, bool fromSearch)
        {
            // Same direction rule as UpdateSDIControl. The control shows whatever value its
            // CurrentObject holds at this moment.
            foreach (NGParameterControl control in fromSearch ? ControlsOf(id) : SearchControls(id))
                Refresh(control, control.CurrentObject);
        }

        /// <summary>
        /// The cable tab of a parameter that belongs to one cable: [0] the group holding the cables,
        /// [1] the cable's group name; null for any other parameter.
        /// </summary>
        public List<string> AddCableTab(string id)
        {
            // Groups walks every depth, so a cable container nested inside another group is also
            // found. The first cable that holds the ID wins.
            foreach (ParameterGroup cables in Groups(DOMScannerObj.ScannerParameters).Where(g => g.UIType != null && g.UIType.ToUpper() == "CABLE"))
                foreach (ParameterGroup cable in cables.Items.Select(i => i.Item as ParameterGroup).Where(g => g != null))
                    if (Parameters(cable.Items).Any(p => p.ID == id))
                        return new List<string> { cables.Name, cable.Name };
            return null;
        }

        /// <summary>A code length edited on its screen: shows the new lengths in the search row of its length box.</summary>
        public void CheckForCodeLengthUpdates(string id)
        {
            // A search row is a StackPanel with its control as a direct child, so length boxes are
            // found among the rows' children. The new values are passed in the order of the box's
            // range boxes.
            foreach (NGCodeLengthBox box in SearchItems.Select(i => i.Element).OfType<StackPanel>().SelectMany(r => r.Children.OfType<NGCodeLengthBox>()))
            {
                List<NGRangeBox> lengths = NGParameterControl.FindControls<NGRangeBox>(box).ToList();
                if (lengths.Any(l => l.CurrentObject.ID == id))
                    box.SetSelectionForVariants(lengths.Select(l => l.CurrentObject.CurrentValue.Value).ToList());
            }
        }

        /// <summary>Shows the (reverted) preferred-symbol settings in every preferred-symbol control.</summary>
        public void UpdatePreferredSymbolToDefault()
        {
            // SearchControls(null) returns every search control. RefreshPreferredSymbol then skips
            // those without a preferred-symbol action.
            foreach (NGParameterControl control in ScreenControls.Values.SelectMany(c => c).Concat(SearchControls(null)))
                RefreshPreferredSymbol(control);
        }

        private void FillGroups(IEnumerable<ParameterItem> items, NGGroupSelector selector)
        {
            // Parameters directly in the category are shown under the category's own entry.
            if (items.Any(i => i.Item is Parameter))
                selector.AddItem(OwnerGroup(items) ?? new ParameterGroup { Name = "", Title = "" }, BuildPanel(items.Where(i => i.Item is Parameter)));
            foreach (ParameterGroup group in items.Select(i => i.Item as ParameterGroup).Where(g => g != null))
                selector.AddItem(group, BuildPanel(group.Items));
        }

        /// <summary>The controls of a group's parameters, registered as the screens' controls.</summary>
        private UIElement BuildPanel(IEnumerable<ParameterItem> items)
        {
            StackPanel panel = Stack(items);
            // Every control found in the panel, subgroups included, is indexed by its parameter
            // ID. A parameter shown on several screens collects one entry per control.
            foreach (NGParameterControl control in NGParameterControl.FindControls<NGParameterControl>(panel))
            {
                if (!ScreenControls.ContainsKey(control.CurrentObject.ID))
                    ScreenControls[control.CurrentObject.ID] = new List<NGParameterControl>();
                ScreenControls[control.CurrentObject.ID].Add(control);
            }
            return panel;
        }

        /// <summary>One control per parameter (a group's code lengths share one NGCodeLengthBox); subgroups get a heading.</summary>
        private StackPanel Stack(IEnumerable<ParameterItem> items)
        {
            StackPanel panel = new StackPanel();
            foreach (ParameterItem item in items)
            {
                ParameterGroup group = item.Item as ParameterGroup;
                // Every non-group item is cast to Parameter, so items are expected to hold only
                // groups and parameters.
                UIElement control = group != null ? null : CreateControl((Parameter)item.Item);
                if (group != null)
                {
                    // A subgroup becomes a heading followed by its own nested stack, recursively.
                    panel.Children.Add(new TextBlock { Text = group.Title, FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 8, 0, 2) });
                    panel.Children.Add(Stack(group.Items));
                }
                else if (control != null)
                    panel.Children.Add(control);
            }
            return panel;
        }

        /// <summary>
        /// The control for a parameter by its UiControlType; the first CODE-LENGTH parameter of a group
        /// brings the NGCodeLengthBox of all its group's lengths, the others and HIDDEN ones none.
        /// </summary>
        private UIElement CreateControl(Parameter parameter)
        {
            NGParameterControl control;
            // The type is matched upper-cased, so "check-box" also selects the checkbox. A null
            // type becomes "" and falls to the default NGRadioList.
            switch ((parameter.UiControlType ?? "").ToUpper())
            {
                case "CHECK-BOX":
                case "SCAN-TONE":
                    control = new NGCheckBoxExtended(parameter);
                    break;
                case "RANGE-BOX":
                    control = new NGRangeBox(parameter);
                    break;
                case "CODE-LENGTH":
                    // Collects the owner's direct parameters whose type equals this one in exact
                    // case. For a group with lengths L1 and L2, L1 returns one box over [L1, L2]
                    // and L2 returns null, giving one box per group.
                    List<Parameter> lengths = Parameters(OwnerItems(parameter)).Where(p => p.UiControlType == parameter.UiControlType).ToList();
                    return lengths[0] == parameter ? new NGCodeLengthBox("Code Lengths", lengths) : null;
                case "CODE-TYPE-LIST":
                    control = new NGCodeTypeList(parameter);
                    break;
                case "PS-CODE-LIST":
                    // The "action" attribute picks the control: the criteria link, the time-out box or the code-type list.
                    GlobalEnumerations.PreferredSymbolActions action = ParseAction(parameter, GlobalEnumerations.PreferredSymbolActions.EDIT_CODE_TYPES);
                    // A missing or unknown action attribute falls back to EDIT_CODE_TYPES, the
                    // code-type list.
                    control = action == GlobalEnumerations.PreferredSymbolActions.EDIT_CRITERIA ? new NGLinkItem(parameter, action)
                        : action == GlobalEnumerations.PreferredSymbolActions.TIMEOUT_CHANGED ? new NGRangeBox(parameter) { EnumeratedValue = action } : new NGCodeTypeList(parameter, action);
                    break;
                case "PS-TICK":
                    // PS-TICK falls back to ENABLE_DISABLE_CHANGED when the action attribute is
                    // absent or unknown.
                    control = new NGLinkCheckBox(parameter, ParseAction(parameter, GlobalEnumerations.PreferredSymbolActions.ENABLE_DISABLE_CHANGED));
                    break;
                case "SLOWEST-IMAGE-CODE-GROUP":
                    control = new NGSDICodeSelectionList(parameter);
                    break;
                case "HIDDEN":
                    return null;
                default:
                    control = new NGRadioList(parameter);
                    break;
            }
            // This test is exact-case, unlike the switch. A type spelled "scan-tone" gets the
            // checkbox but not this handler.
            if (parameter.UiControlType == "SCAN-TONE")
                control.AddHandler(MasterDynamicEvents.PrimaryRoutedEvent, new RoutedEventHandler(StoreScanTone));
            // The raw value is shown first. For preferred-symbol controls the next call overrides
            // it with the MDF state.
            Refresh(control, parameter);
            RefreshPreferredSymbol(control);
            // The enabled/visible state the dependency rules give for the governing parameters' current values.
            foreach (string governing in DOMScannerObj.DependencyRules.Where(r => r.Property.ContainsKey(parameter.ID)).Select(r => r.Param).Distinct().Where(DOMScannerObj.RawParameterDictionary.ContainsKey))
                SetProperty(control, TriggerParameterSettings.SetControlProperties(governing, DOMScannerObj.RawParameterDictionary[governing].CurrentValue.Value, ref DOMScannerObj)[parameter.ID]);
            return control;
        }

        /// <summary>Configuration hands scan-tone edits to its own path, which does not store the value: it is stored here first.</summary>
        private void StoreScanTone(object sender, RoutedEventArgs e)
        {
            NGDynamicRoutedEventArgs args = e as NGDynamicRoutedEventArgs;
            // Only raw parameters are written. An ID found only among config options is not
            // stored.
            if (args != null && DOMScannerObj.RawParameterDictionary.ContainsKey(args.ParamID))
                DOMScannerObj.RawParameterDictionary[args.ParamID].SetCurrentValue(args.NewValue);
        }

        private static GlobalEnumerations.PreferredSymbolActions ParseAction(Parameter parameter, GlobalEnumerations.PreferredSymbolActions fallback)
        {
            string name;
            GlobalEnumerations.PreferredSymbolActions action;
            // The enum name is matched ignoring case. A missing attribute or an unparsable value
            // gives the fallback.
            return parameter.Attributes.TryGetValue("action", out name) && Enum.TryParse(name, true, out action) ? action : fallback;
        }

        private void Refresh(NGParameterControl control, Parameter parameter)
        {
            // An SDI control ignores the parameter argument. It rereads the selection from
            // DecodeImageConfiguration and shows that selection's text and its changed flag.
            NGSDICodeSelectionList sdi = control as NGSDICodeSelectionList;
            if (sdi != null && DOMScannerObj.DecodeImageConfiguration != null)
            {
                DOMScannerObj.DecodeImageConfiguration.ReadSelection();
                sdi.SetCodetypeText(DOMScannerObj.DecodeImageConfiguration.GetStateOfCodeSelection());
                sdi.UpdateDisplayValue(DOMScannerObj.DecodeImageConfiguration.IsSDICodeTypeChanged());
            }
            else if (control.EnumeratedValue == null)
                control.UpdateDisplayValue(parameter.CurrentValue.Value);
        }

        private void RefreshPreferredSymbol(NGParameterControl control)
        {
            MDFParaCat mdf = DOMScannerObj.MDFParameterCat;
            // Returns early unless there is preferred-symbol data and the control carries a
            // preferred-symbol action.
            if (mdf == null || mdf.PreferredSymbol == null || control.EnumeratedValue == null || !(control.EnumeratedValue is GlobalEnumerations.PreferredSymbolActions))
                return;
            switch ((GlobalEnumerations.PreferredSymbolActions)control.EnumeratedValue)
            {
                case GlobalEnumerations.PreferredSymbolActions.EDIT_CODE_TYPES:
                    NGCodeTypeList codeTypes = control as NGCodeTypeList;
                    if (codeTypes != null)
                    {
                        codeTypes.SetCodetypeText(mdf.SetPreferredSymbolSelection());
                        // The multicode override is switched on only while at least one barcode is
                        // selected.
                        codeTypes.ToggleMulticodeOverride(mdf.PreferredSymbol.SelectedBarcodes.Any());
                    }
                    control.UpdateDisplayValue(mdf.IsPSCodeTypeChanged());
                    break;
                case GlobalEnumerations.PreferredSymbolActions.EDIT_CRITERIA:
                    control.UpdateDisplayValue(mdf.IsPSCriteriaChanged());
                    break;
                case GlobalEnumerations.PreferredSymbolActions.TIMEOUT_CHANGED:
                    // Converts the stored prioritization time into the value form of the control's
                    // default.
                    control.UpdateDisplayValue(NGParameterControl.FromNumber(mdf.PreferredSymbol.PrioritizationTime, control.CurrentObject.DefaultValue.Value));
                    break;
                case GlobalEnumerations.PreferredSymbolActions.MULTICODE_OVERRIDE_CHANGED:
                    control.UpdateDisplayValue(NGParameterControl.FromNumber(mdf.PreferredSymbol.MulticodeOverride ? 1 : 0, control.CurrentObject.DefaultValue.Value));
                    // The value is shown first and the changed flag second. The same pair of calls
                    // is made for the enable/disable tick below.
                    control.UpdateDisplayValue(mdf.IsMDFOverrideChanged());
                    break;
                case GlobalEnumerations.PreferredSymbolActions.ENABLE_DISABLE_CHANGED:
                    control.UpdateDisplayValue(NGParameterControl.FromNumber(mdf.PreferredSymbol.IsEnabled ? 1 : 0, control.CurrentObject.DefaultValue.Value));
                    control.UpdateDisplayValue(mdf.IsPSSettingChanged());
                    break;
            }
        }

        private static void SetProperty(UIElement control, GlobalEnumerations.ConfigurablePropertySettings setting)
        {
            // ENABLED/DISABLED and VISIBLE/HIDDEN act independently. HIDDEN collapses the control
            // so it takes no space, and any other setting leaves it untouched.
            switch (setting)
            {
                case GlobalEnumerations.ConfigurablePropertySettings.ENABLED:
                    control.IsEnabled = true;
                    break;
                case GlobalEnumerations.ConfigurablePropertySettings.DISABLED:
                    control.IsEnabled = false;
                    break;
                case GlobalEnumerations.ConfigurablePropertySettings.VISIBLE:
                    control.Visibility = Visibility.Visible;
                    break;
                case GlobalEnumerations.ConfigurablePropertySettings.HIDDEN:
                    control.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        private IEnumerable<NGParameterControl> ControlsOf(string id)
        {
            List<NGParameterControl> controls;
            // An unknown ID yields an empty sequence, so updates for parameters without a screen
            // control do nothing.
            return ScreenControls.TryGetValue(id, out controls) ? controls : Enumerable.Empty<NGParameterControl>();
        }

        /// <summary>The search rows' controls of parameter id (all of them for null).</summary>
        private IEnumerable<NGParameterControl> SearchControls(string id)
        {
            // Walks all rows on every call, and ToList fixes the result before callers start
            // updating.
            return SearchItems.Where(i => i.Element != null).SelectMany(i => NGParameterControl.FindControls<NGParameterControl>(i.Element))
                .Where(c => c.CurrentObject != null && (id == null || c.CurrentObject.ID == id)).ToList();
        }

        private static IEnumerable<Parameter> Parameters(IEnumerable<ParameterItem> items)
        {
            foreach (ParameterItem item in items)
            {
                // Depth-first in document order, so a group's parameters come out where the group
                // stands.
                if (item.Item is Parameter)
                    yield return (Parameter)item.Item;
                else if (item.Item is ParameterGroup)
                    foreach (Parameter parameter in Parameters(((ParameterGroup)item.Item).Items))
                        yield return parameter;
            }
        }

        private static IEnumerable<ParameterGroup> Groups(IEnumerable<ParameterItem> items)
        {
            foreach (ParameterGroup group in items.Select(i => i.Item as ParameterGroup).Where(g => g != null))
            {
                // Preorder: a group comes before its subgroups, which is why FirstOrDefault below
                // prefers the outermost match.
                yield return group;
                foreach (ParameterGroup sub in Groups(group.Items))
                    yield return sub;
            }
        }

        /// <summary>The scanner's group (any depth, config options too) whose Items is items.</summary>
        private ParameterGroup OwnerGroup(IEnumerable<ParameterItem> items)
        {
            // The scanner's parameters are searched before the config options. A match requires
            // the same collection instance, not equal contents.
            return Groups(DOMScannerObj.ScannerParameters.Concat(DOMScannerObj.ConfigOptions)).FirstOrDefault(g => ReferenceEquals(g.Items, items));
        }

        private IEnumerable<ParameterItem> OwnerItems(Parameter parameter)
        {
            // Finds the first group whose direct items hold this very parameter. Without one, the
            // parameter stands alone, giving a code-length box of one.
            ParameterGroup owner = Groups(DOMScannerObj.ScannerParameters.Concat(DOMScannerObj.ConfigOptions)).FirstOrDefault(g => g.Items.Any(i => i.Item == parameter));
            return owner == null ? new List<ParameterItem> { new ParameterItem { Item = parameter } } : owner.Items.Where(i => i.Item is Parameter);
        }

        private static GlobalEnumerations.ConfigurationGenericActions ScreenOf(string mainCat, bool isConfigOption)
        {
            // A config option always opens the config-options screen, whatever its category name.
            if (isConfigOption)
                return GlobalEnumerations.ConfigurationGenericActions.CONFIG_OPTIONS;
            // The match ignores case, so "Symbologies" gives BAR_CODES. Any unlisted name opens
            // the dynamic screen.
            switch (mainCat.ToUpper())
            {
                case "CABLE":
                    return GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC;
                case "SYMBOLOGIES":
                    return GlobalEnumerations.ConfigurationGenericActions.BAR_CODES;
                case "GENERAL":
                    return GlobalEnumerations.ConfigurationGenericActions.GENERAL;
                default:
                    return GlobalEnumerations.ConfigurationGenericActions.DYNAMIC_SCREEN;
            }
        }
    }
}
